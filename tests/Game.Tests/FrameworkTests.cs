/*
 * Drives the back key through backPress and checks what it closes, in order. On the title screen
 * it closes the newest pop-up, then the queued ones, then the end ad. On a story pushed over Main,
 * it closes a question before the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    /// <summary>The back key; the layer it closes plays its close animation to the end.</summary>
    static void Back()
    {
        // Read before the tap, which may close that layer; with no layers the joined string is
        // empty and the split gives one empty name.
        string top = Layers.Split(", ").Last();
        Tap("baseManager", "backPress");
        BCLayer layer = top == "" ? null : (BCLayer)Object.FindObjectOfType(typeof(BCLayer).Assembly.GetType(top));
        // Only a layer whose last played clip is Close gets the end event, finishing it the way
        // Close<T> does.
        if (layer != null && layer.GetComponent<Animator>().played.LastOrDefault() == "Close")
        {
            Tap(top, "OnCloseAniEnd");
        }
    }

    [Fact]
    public void Back_key_closes_the_newest_pop_up_first_then_the_queued_ones_show_in_turn_then_the_end_ad()
    {
        ToMain();
        Assert.Equal("RewardGoldPopUp", Layers);
        Tap("MainManager", "couponBtnClick");
        Tap("MainManager", "EventBtnClicked");
        Assert.Equal("RewardGoldPopUp, GoldChargePopUp", Layers);

        Back();
        Assert.Equal("RewardGoldPopUp", Layers);
        Back();
        Assert.Equal("SpecialEventPopUp_1", Layers);
        Back();
        Assert.Equal("CouponPopUp", Layers);
        Back();
        // The fourth press closes the last pop-up without the end ad; the fifth, with no pop-up
        // left, shows it.
        Assert.DoesNotContain("Day7ADLib.ShowADEnd", Engine.Log);
        Back();

        Assert.Equal("Main", Scenes);
        Assert.Contains("Day7ADLib.ShowADEnd", Engine.Log);
    }

    [Fact]
    public void Back_key_on_a_story_asks_first_closes_the_question_before_the_scene_and_ok_ends_the_scene()
    {
        ToMain();
        DataTable.StoryXmlPath = "StoryScene/xml/Prologue/prologue_1";
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString());
        GameHost.Settle();

        Back();
        Assert.Equal("OkCancelPopUp", Layers);
        Back();
        Assert.Equal(("", "Main > Story"), (Layers, Scenes));
        Back();
        Tap("OkCancelPopUp", "Ok");
        Tap("OkCancelPopUp", "OnCloseAniEnd");

        Assert.Equal("Main", Scenes);
    }
}
