/*
 * Plays story files in the Story scene and checks the shown lines, names, music, backgrounds and
 * choices, and what they save. Play sets the story path and pushes Story with optional data, and
 * Next taps the dialogue's next handler. The helper properties read the live StoryObject's label
 * and the current music. Rows writes a small story file of raw rows for edge cases.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
    /// <summary>
    /// Folder prefix of the built-in stories, whose paths are given without the .xml extension.
    /// </summary>
    const string Xml = "StoryScene/xml/";

    static StoryObject Obj { get { return Live<StoryObject>(); } }

    static string Line { get { return Obj.mentBoxLabel.text; } }

    static string Music { get { return AudioController.GetCurrentMusic().audioID; } }

    /// <summary>
    /// Settle lets the pushed scene load, so the first line is already shown when Play returns.
    /// </summary>
    static void Play(string path, Dictionary<string, object> data = null)
    {
        DataTable.StoryXmlPath = path;
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Story", data);
        GameHost.Settle();
    }

    static void Next() { Tap("DialogueManager", "nextDialogue"); }

    /// <summary>A story file of the test's own rows, loaded by its full path.</summary>
    string Rows(string name, params string[] rows)
    {
        // Each argument becomes one row element inside a rows root. The returned path drops
        // ".xml", like the built-in story paths.
        File.WriteAllText(Path.Combine(prefs, name + ".xml"), "<rows>" + string.Join("", rows.Select(r => "<row>" + r + "</row>")) + "</rows>");
        return Path.Combine(prefs, name);
    }

    [Fact]
    public void Story_shows_its_lines_with_the_names_plays_the_queued_files_then_runs_the_end_handlers_and_pops()
    {
        ToMyRoom();
        bool ended = false;
        DialogueManager.OnEndDialogue += () => ended = true;
        string[] files = { Xml + "Prologue/prologue_1", Xml + "Prologue/prologue_4", Xml + "Prologue/prologue_5" };
        // The "storys" entry queues the other two files to play after the first.
        Play(files[0], new Dictionary<string, object> { { "storys", files.Skip(1).ToArray() } });
        Assert.Equal(("전학 첫날, 낯선 교문 앞에 섰다.", "bg_1", "bgm_prologue", false), (Line, Obj.bg1.sprite2D.name, Music, Obj.SkipBtn.activeSelf));

        Next();
        // A narration line hides the name tag.
        Assert.Equal((false, "복도 끝에서 누군가 하나을 불렀다."), (Obj.nameTag.activeSelf, Line));
        Next();
        Assert.Equal(("김하나", "좋아, 이번 학기는 꼭 잘 버텨 보자!", false), (Obj.nameTagLabel.text, Line, ended));
        Next();
        // The end handler runs only after the last queued file, and all three files are then
        // recorded as read.
        Assert.True(ended);
        Assert.Equal("Main > MyRoom", Scenes);
        Assert.All(files, f => Assert.True(Data.ReadXmlList.ContainsItem(f)));

        Play(files[0]);
        // A story already read shows the skip button, and skipping returns to the room.
        Assert.True(Obj.SkipBtn.activeSelf);
        Tap("DialogueManager", "SkipBtnClick");
        Assert.Equal("Main > MyRoom", Scenes);
    }

    [Fact]
    public void Choice_adds_the_points_to_his_affection_and_a_restart_resumes_at_the_choice()
    {
        ToMyRoom();
        Play(Xml + "Episode/episode_1");
        Next();
        Assert.Equal("김하나, 오늘 일찍 왔네?", Line);
        Next();
        // The choice row locks the taps until a pick.
        Next();
        Assert.Equal(("너 보려고 일찍 왔지.", "김하나, 오늘 일찍 왔네?"), (Obj.choice.ChoiceLabel_2.text, Line));
        // Picking option 1 adds 10 to like point 0 and shows that option's text as the line.
        Tap("Choice", "choiceClicked", "1");
        Assert.Equal((10, "너 보려고 일찍 왔지."), (Data.LikePoint[0], Line));

        Restart();
        ToMyRoom();
        Play(Xml + "Episode/episode_1");
        // After Restart the story resumes at the saved choice, with its music, background and
        // points restored.
        Assert.Equal(("너 보려고 일찍 왔지.", "bgm_school", "bg_1", 10), (Line, Music, Obj.bg1.sprite2D.name, Data.LikePoint[0]));
        Next();
        Next();
        // The answer row replies to the saved pick.
        Assert.Equal("뭐, 뭐라는 거야.", Line);
        Next();
        Assert.Equal("Main > MyRoom", Scenes);
        // Finishing the story removes it from the restore list.
        Assert.False(Data.RestoreList.ContainsStoryXml(Xml + "Episode/episode_1"));
    }

    [Fact]
    public void Answer_hint_costs_gold_is_kept_and_marks_the_option_with_the_most_points()
    {
        ToMyRoom();
        Play(Xml + "Episode/episode_1");
        Next();
        Next();
        int gold = Data.Gold;

        Tap("Choice", "AnswerBtnClicked");
        Assert.Contains("AnswerBuyPopUp", Layers);
        Tap("AnswerBuyPopUp", "buyBtnClick");

        // The hint costs 30 gold and is recorded as item 402001. It marks only the middle option
        // and hides the answer button.
        Assert.Equal(gold - 30, Data.Gold);
        Assert.True(Data.ItemBuyList.ContainsItem("402001"));
        Assert.Equal(new[] { false, true, false }, Obj.choice.marks.Select(m => m.activeSelf));
        Assert.False(Obj.choice.AnswerBtn.activeSelf);
    }

    [Fact]
    public void Paid_date_branch_asks_charges_and_queues_the_date_and_gives_the_like_only_the_first_time()
    {
        ToMyRoom();
        int gold = Data.Gold;
        Play(Xml + "Date/date_1");
        Next();
        // The paid option shows its cost of 50. Picking it asks first, and only OK with its close
        // animation charges.
        Assert.Equal("50", Obj.choice.Cost.text);
        Tap("Choice", "choiceClicked", "0");
        Tap("OkCancelPopUp", "Ok");
        Tap("OkCancelPopUp", "OnCloseAniEnd");

        Assert.Equal((gold - 50, 10, "영화관 불이 꺼지자 현호가 살짝 웃었다."), (Data.Gold, Data.LikePoint[0], Line));
        Assert.True(Data.ItemBuyList.ContainsItem("402002"));
        Next();
        // The next tap unlocks album slot [0, 0] and shows the like reward over the story.
        Assert.True(Data.AlbumUnLock[0, 0]);
        Assert.Equal(("Main > MyRoom > Story", "RewardLikePopUp"), (Scenes, Layers));
        Close<RewardLikePopUp>();
        Close<DateMinicutBtnPopUp>();
        Next();
        Assert.Equal("Main > MyRoom", Scenes);

        Play(Xml + "Date/date_1");
        Next();
        // The second time, the cost is hidden. The pick charges nothing, opens no pop-up and adds
        // no like points.
        Assert.False(Obj.choice.GoldCost.activeSelf);
        Tap("Choice", "choiceClicked", "0");
        Assert.Equal((gold - 50, 10, "영화관 불이 꺼지자 현호가 살짝 웃었다.", ""), (Data.Gold, Data.LikePoint[0], Line, Layers));
    }

    [Fact]
    public void Episode_cover_shows_the_titles_and_jingle_of_its_story_and_a_touch_opens_the_story()
    {
        ToMyRoom();
        Tap("MyRoomManager", "GoSchoolBtnClicked");
        StoryCoverManager cover = Live<StoryCoverManager>();
        Assert.Equal("Main > MyRoom > StoryCover", Scenes);
        // The cover shows the episode titles, jingle and background, and a touch pushes the story.
        Assert.Equal(("EPISODE 1", "학교생활 1일째", "e_episode", "bg_1"), (cover.Title.mentLabel.text, cover.subTitle.mentLabel.text, Music, cover.coverImage.sprite2D.name));

        Tap("StoryCoverManager", "ScreenTouch");
        Assert.Equal("Main > MyRoom > Story", Scenes);
        Assert.Equal(("아침 교실은 아직 조용했다.", "에피소드 1"), (Line, PopUps.titleTxt.text));
    }

    [Fact]
    public void Row_with_an_unknown_direction_logs_an_error_and_plays_as_a_plain_line()
    {
        ToMyRoom();
        Play(Rows("typo", "<Direct1>Choice</Direct1><Ment1>line</Ment1><Ment_Detail_1>5</Ment_Detail_1>"));
        // The error names the row index and the unknown direction. The row still plays its line
        // and leaves the choice labels empty.
        Assert.Contains(Engine.Log, l => l.Contains("DIRECT error. dIdx : 0/Direct1 : Choice"));
        Assert.Equal(("line", ""), (Line, Obj.choice.ChoiceLabel_1.text));
        Next();
        Assert.Equal("Main > MyRoom", Scenes);
    }
}
