/*
 * Plays the room's flows from a saved game started at the title screen: episodes and their
 * counter, the turn to the ending, attendance gold and package offers, the competitions, the
 * endings and the new game after them, the album's replays and the one-time review question. Each
 * test sets Data fields before ToMyRoom, then drives the room with taps and reads the results back
 * from Data, the scene stack and the live layers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    const string Ending = "StoryScene/xml/Ending/";

    /// <summary>To the album and back with the back key: the room loads anew.</summary>
    static void ReloadRoom()
    {
        // CloseAll's result is dropped; it only clears the room's open and queued pop-ups before
        // the album tap.
        CloseAll();
        Tap("MyRoomManager", "GoRecordBtnClicked");
        Tap("baseManager", "backPress");
    }

    /// <summary>
    /// School button, a tap on the cover, then one dialogue step, which ends the episode and
    /// returns to the room, as the first test's scene check shows.
    /// </summary>
    static void PlayEpisode()
    {
        Tap("MyRoomManager", "GoSchoolBtnClicked");
        Tap("StoryCoverManager", "ScreenTouch");
        Tap("DialogueManager", "nextDialogue");
    }

    /// <summary>The ending button's tap, OK on its question, then the ending's line.</summary>
    static void PlayEnding(EndingManager ending, int button)
    {
        // The ending buttons carry onClick delegate lists, run here directly rather than through
        // Tap, so Settle has to follow by hand.
        EventDelegate.Execute(ending.endingBtns[button].onClick);
        GameHost.Settle();
        Tap("EndingSelectPopUp", "okBtnClick");
        Tap("EndingSelectPopUp", "OnCloseAniEnd");
        Tap("DialogueManager", "nextDialogue");
    }

    /// <summary>
    /// One flag per component, in the given order, so index i lines up with endingBtns[i].
    /// </summary>
    static bool[] Active(IEnumerable<Component> cs)
    {
        return cs.Select(c => c.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void Going_to_school_plays_the_episode_through_its_cover_and_moves_on_to_the_next()
    {
        Data.Episode = 19;
        ToMyRoom();

        Tap("MyRoomManager", "GoSchoolBtnClicked");
        Assert.Equal("Main > MyRoom > StoryCover", Scenes);
        Tap("StoryCoverManager", "ScreenTouch");
        Tap("DialogueManager", "nextDialogue");

        Assert.Equal("Main > MyRoom", Scenes);
        Assert.True(Data.ReadXmlList.ContainsItem("StoryScene/xml/Episode/episode_19"));
        // The counter moves from 19 to 20 while the state stays Normal; the next test shows 20
        // giving way to the ending.
        Assert.Equal(20, Data.Episode);
        Assert.Equal(MyRoomManager.RoomState.Normal, Data.RoomState);
    }

    [Fact]
    public void After_the_twentieth_episode_the_room_turns_to_the_ending()
    {
        Data.Episode = 20;
        ToMyRoom();

        PlayEpisode();
        // The checks run after ReloadRoom has built the room again, with Episode now 21 and the
        // state Ending.
        ReloadRoom();

        Assert.Equal(21, Data.Episode);
        Assert.Equal(MyRoomManager.RoomState.Ending, Data.RoomState);
        Assert.Equal("btn_p3_2_1_txt2", Live<MyRoomManager>().myRoomBtns[0].transform.GetChild(0).GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void The_room_gives_attendance_gold_once_a_server_day_and_offers_the_packages_once_a_session()
    {
        ToMyRoom();
        // EndsWith, because the day's other pop-ups come first; the two package offers close last.
        Assert.EndsWith("PackagePopUp, PackagePopUp", CloseAll());
        int gold = Data.Gold;
        // Moving the last time back a day makes the next visit a new day: 120 gold and one reward
        // pop-up, and no package offers again this session.
        Data.LastTime = Data.LastTime.AddDays(-1);

        ReloadRoom();
        Assert.Equal("RewardGoldPopUp", CloseAll());
        Assert.Equal(gold + 120, Data.Gold);

        ReloadRoom();
        Assert.Equal("", Layers);
        Assert.Equal(gold + 120, Data.Gold);
    }

    [Fact]
    public void A_competition_won_with_the_rivals_charisma_exactly_pays_like_and_gold_and_ends()
    {
        // 100 + 20 charisma: the first rival's 120.
        Data.ItemBuyList.addItem("101016");
        Data.ItemBuyList.addItem("101001");
        Data.Episode = 5;
        ToMyRoom();
        int gold = Data.Gold;

        PlayEpisode();
        // Episode 5 is followed by the first competition, and the room's state changes along with
        // the scene.
        Assert.Equal("Main > MyRoom > Competition", Scenes);
        Assert.Equal(MyRoomManager.RoomState.Competition, Data.RoomState);
        Tap("CompetitionManager", "goStoryBtnClick");
        Tap("DialogueManager", "nextDialogue");

        Assert.True(Data.ReadXmlList.ContainsItem("StoryScene/xml/Competition/competition_1_win"));
        Assert.Equal(20 + 120, Data.LikePoint[0]);
        Assert.Equal(gold + 200, Data.Gold);
        // CloseAll names pop-ups in the order it closed them, the top one first, then any that
        // came up from the queue.
        Assert.Equal("RewardLikePopUp, RewardGoldPopUp", CloseAll());
        Assert.Equal(MyRoomManager.RoomState.Normal, Data.RoomState);
        Assert.Equal(1, Data.Competition);
        Assert.Equal(0, Data.CompResult);
    }

    [Fact]
    public void Short_of_charisma_the_rival_check_leads_to_the_lose_story_and_each_competition_comes_once()
    {
        // Only the 100 charisma item this time, so the heroine is 20 short of the first rival's
        // 120.
        Data.ItemBuyList.addItem("101016");
        Data.Episode = 5;
        ToMyRoom();
        int gold = Data.Gold;
        PlayEpisode();

        // Checking her style leaves the competition; the room in its competition state goes back.
        Tap("CompetitionManager", "myStyleCheckBtnClick");
        Assert.Equal("Main > MyRoom", Scenes);
        Tap("MyRoomManager", "GoSchoolBtnClicked");
        Assert.Equal("Main > MyRoom > Competition", Scenes);

        Tap("CompetitionManager", "goStoryBtnClick");
        Assert.Equal("RivalCheckPopUp", Layers);
        Tap("RivalCheckPopUp", "JustGoClicked");
        Tap("DialogueManager", "nextDialogue");

        Assert.Equal("Main > MyRoom", Scenes);
        Assert.True(Data.ReadXmlList.ContainsItem("StoryScene/xml/Competition/competition_1_fail"));
        Assert.Equal(gold, Data.Gold);
        Assert.Equal(MyRoomManager.RoomState.Normal, Data.RoomState);
        Assert.Equal(1, Data.Competition);

        // With competition 1 behind her, the school button sets up an episode story instead of the
        // competition again.
        Tap("MyRoomManager", "GoSchoolBtnClicked");
        Assert.Equal("StoryScene/xml/Episode/episode_5", DataTable.StoryXmlPath);
    }

    [Fact]
    public void The_ending_plays_the_finished_routes_then_the_chosen_one_and_a_new_game_keeps_gold_items_and_album()
    {
        Data.RoomState = MyRoomManager.RoomState.Ending;
        Data.Episode = 21;
        // No charisma item here: 150 meets boy 1's threshold of 150, and 349 misses boy 2's 350 by
        // one, going by the thresholds in the charisma test's comment.
        Data.LikePoint.addPoint(1, 150);
        Data.LikePoint.addPoint(2, 349);
        ToMyRoom();
        int gold = Data.Gold;

        // In the Ending state the school button asks first; OK and three dialogue taps then bring
        // the ending scene, which replaces MyRoom on the stack.
        Tap("MyRoomManager", "GoSchoolBtnClicked");
        Tap("OkCancelPopUp", "Ok");
        Tap("OkCancelPopUp", "OnCloseAniEnd");
        for (int i = 0; i < 3; i++)
        {
            Tap("DialogueManager", "nextDialogue");
        }

        Assert.Equal("Main > Ending", Scenes);
        // The shared opening, the route choice for the boy at his threshold and the normal
        // ending's choice are read; the other route's choice is not.
        Assert.Equal(new[] { true, true, true, false }, new[] { "ending_choice_before", "ending_choice_kangahun", "normalending_choice", "ending_choice_seojuho" }.Select(x => Data.ReadXmlList.ContainsItem(Ending + x)));
        EndingManager ending = Live<EndingManager>();
        // Of six buttons, only 1 and 5 show: PlayEnding with 1 gives the happy ending below, and
        // with 5 the normal ending in the next test.
        Assert.Equal(new[] { false, true, false, false, false, true }, Active(ending.endingBtns));

        PlayEnding(ending, 1);

        Assert.True(Data.ReadXmlList.ContainsItem(Ending + "happyending_kangahun"));
        Assert.Equal("ProposePopUp, IllustBtnPopUp, SpinOffPopUp", CloseAll());
        Assert.Equal("Main", Scenes);
        // The new game resets the story (episode 1, EndingState Before, boy 1's like points back
        // to 0) but keeps gold and items, and adds item 203002, the propose flag and album picture
        // [1, 2].
        Assert.True(Data.IsNewGame);
        Assert.Equal(1, Data.Episode);
        Assert.Equal(MyRoomManager.EndingState.Before, Data.EndingState);
        Assert.Equal(0, Data.LikePoint[1]);
        Assert.Equal(gold, Data.Gold);
        Assert.True(Data.ItemBuyList.ContainsItem("203002"));
        Assert.True(Data.IsPropose[1]);
        Assert.True(Data.AlbumUnLock[1, 2]);
    }

    [Fact]
    public void Charisma_counts_toward_the_ending_thresholds_and_the_normal_ending_gives_only_its_illustration()
    {
        // 20 charisma on every boy: 130 + 20 meets his 150, 329 + 20 misses 350.
        Data.ItemBuyList.addItem("101001");
        Data.LikePoint.addPoint(1, 130);
        Data.LikePoint.addPoint(2, 329);
        // Set before the start, so EndingManager is live as soon as ToMyRoom ends, with no route
        // stories played.
        Data.EndingState = MyRoomManager.EndingState.Select;
        ToMyRoom();

        EndingManager ending = Live<EndingManager>();
        Assert.Equal(new[] { false, true, false, false, false, true }, Active(ending.endingBtns));
        PlayEnding(ending, 5);

        Assert.True(Data.ReadXmlList.ContainsItem(Ending + "normalending"));
        Assert.Equal("IllustBtnPopUp", CloseAll());
        Assert.True(Data.IsNewGame);
        Assert.Equal(MyRoomManager.EndingState.Before, Data.EndingState);
        // Boy 1 met his threshold, yet the normal ending gives him neither the propose flag nor
        // album picture [1, 2].
        Assert.False(Data.IsPropose[1]);
        Assert.False(Data.AlbumUnLock[1, 2]);
    }

    [Fact]
    public void The_album_shows_unlocked_and_locked_pictures_and_replays_the_date_cut_illustration_and_ending()
    {
        Data.AlbumUnLock[0, 0] = true;
        Data.AlbumUnLock[0, 2] = true;
        ToMyRoom();
        Tap("MyRoomManager", "GoRecordBtnClicked");

        // The toggle with true and 0 fills the page from row 0 of AlbumUnLock: the middle picture,
        // left locked, gets its _lock sprite and a disabled open button.
        Tap("RecordManager", "onToggleChange", "true", "0");
        RecordManager record = Live<RecordManager>();
        Assert.Equal(new[] { "picture_p12_1_1", "picture_p12_2_1_lock", "picture_p12_3_1" }, record.pictures.Select(p => p.sprite2D.name));
        Assert.Equal(new[] { true, false, true }, record.openBtns.Select(b => b.enabled));

        Tap("RecordManager", "NormalDateClick");
        Assert.Equal("datecut_1", Live<DateMinicutBtnPopUp>().image.sprite2D.name);
        CloseAll();
        Tap("RecordManager", "SpecialDateClick");
        Assert.Equal("illust_1", Live<IllustBtnPopUp>().illust.sprite2D.name);
        CloseAll();
        Tap("RecordManager", "HappyEndingClick");
        Tap("DialogueManager", "nextDialogue");

        Assert.Equal("Main > MyRoom > Record > Story", Scenes);
        Assert.Equal("illust_2", Live<IllustBtnPopUp>().illust.sprite2D.name);
        // A replay gives no propose, gift or new game.
        Assert.Equal("IllustBtnPopUp", CloseAll());
        Assert.False(Data.IsNewGame);
        Assert.False(Data.ItemBuyList.ContainsItem("202002"));
    }

    [Fact]
    public void The_return_from_the_episode_bringing_episode_three_asks_for_a_review_once()
    {
        Data.Episode = 2;
        ToMyRoom();
        CloseAll();
        PlayEpisode();

        // The return starts the room again: its top bar, its music and the checks queued for it.
        Assert.True(PopUps.GoldBar.activeSelf);
        Assert.Equal("bgm_myroom", AudioController.GetCurrentMusic().audioID);
        // Close<T> takes one live instance at a time, so two calls close the two package offers;
        // the review question was queued behind them.
        Close<PackagePopUp>();
        Close<PackagePopUp>();
        Assert.Equal("ReviewPopUp", Layers);
        Tap("ReviewPopUp", "reviewBtnClick");
        Tap("ReviewPopUp", "OnCloseAniEnd");

        Assert.True(Data.IsReview);
        Assert.Equal(new[] { GoldEventPopUp.Shared_URL }, Engine.OpenedUrls);
        ReloadRoom();
        Assert.Equal("", Layers);
    }

    [Fact]
    public void A_player_who_has_reviewed_is_not_asked_again_after_episode_nine()
    {
        Data.IsReview = true;
        Data.Episode = 8;
        ToMyRoom();
        CloseAll();
        PlayEpisode();

        // Episode 9 comes without a review question because IsReview was already set; only the
        // package offers remain.
        Assert.Equal(9, Data.Episode);
        Assert.Equal("PackagePopUp, PackagePopUp", CloseAll());
    }
}
