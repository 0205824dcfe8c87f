/*
 * Exercises the screens reached from the room and the title: his room, dates, coupons, events,
 * sharing and invites. The tests check gold, items, unlocks and what survives Restart. ToHisRoom
 * and ToDate set a known gold balance before entering, so each price shows in the difference.
 * PlayStory taps through a cover and its lines, and Open places pop-ups that no handler opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VisitTests : GameTest
{
    /// <summary>Every text of the open and queued pop-ups.</summary>
    static string PopUpTexts
    {
        // Includes inactive labels, so the text of queued pop-ups is found too.
        get { return string.Join("|", PopUps.GetComponentsInChildren<UILabel>(true).Select(l => l.text)); }
    }

    static void PlayStory()
    {
        Tap("StoryCoverManager", "ScreenTouch");
        // Stops when the story scene is left, when a layer such as a reward opens, or after 10
        // taps, so a stuck story cannot loop forever.
        for (int i = 0; i < 10 && Scenes.EndsWith("Story") && Layers == ""; i++)
        {
            Tap("DialogueManager", "nextDialogue");
        }
    }

    static void ToHisRoom(int boy)
    {
        ToMyRoom();
        // Known balance: 350 left after the gift means it cost 150.
        Data.Gold = 500;
        Tap("MyRoomManager", "GoHisRoomBtnClicked");
        Tap("HisRoomPopUp", "boyBtnClick", boy.ToString());
    }

    static void ToDate(int boy)
    {
        ToMyRoom();
        // Known balance: 700 left after the couple look means it cost 300.
        Data.Gold = 1000;
        Tap("MyRoomManager", "GoDateBtnClicked");
        // Turns on the toggle of the given boy, which selects his date page.
        Tap("DateManager", "onToggleChange", "true", boy.ToString());
    }

    /// <summary>A prefab no script opens, placed in the current scene as a scene file would.</summary>
    static T Open<T>() where T : Component
    {
        // Loads the prefab named after the type from PopUp in Resources. A layer is added to the
        // current scene so that Layers lists it.
        T p = Object.Instantiate(Resources.Load<T>("PopUp/" + typeof(T).Name));
        if (p is BCLayer layer)
        {
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(layer);
        }
        return p;
    }

    [Fact]
    public void His_room_gift_is_bought_and_worn_and_opens_his_side_story_which_plays_through_its_cover()
    {
        Data.Episode = 8;
        ToHisRoom(0);
        HisRoomManager room = Live<HisRoomManager>();
        // Before the gift, the side story's lock is shown.
        Assert.True(room.locks[0].activeSelf);

        room.Items[0].BuyBtnClicked();
        Tap("ItemBuyPopUp", "okBtnClick");

        Assert.Equal(350, Data.Gold);
        // Buying the gift also equips it, unlocks side story [0, 0] and hides the lock.
        Assert.Equal("202001", Data.CharEquipData[1, ShopManager.ITEMTYPE.acc]);
        Assert.True(Data.SpinOffUnLock[0, 0]);
        Assert.False(room.locks[0].activeSelf);
        Tap("HisRoomManager", "hisMindBtnClick", "0");
        Assert.EndsWith("HisRoom > StoryCover", Scenes);
        PlayStory();
        Assert.Equal("Main > MyRoom > HisRoom", Scenes);
        // The side story is recorded as read once it plays through back to his room.
        Assert.True(Data.ReadXmlList.ContainsItem("StoryScene/xml/SpinOff/spinoff_1_1"));
    }

    [Fact]
    public void Side_story_stays_locked_with_its_gift_until_its_episode_has_passed()
    {
        // At episode 7 the gift can still be bought, but the lock stays and its click only shows
        // the timing message.
        Data.Episode = 7;
        ToHisRoom(0);
        HisRoomManager room = Live<HisRoomManager>();
        Assert.Equal(EquipItemManager.ItemState.NotSale, room.Items[1].State);

        room.Items[0].BuyBtnClicked();
        Tap("ItemBuyPopUp", "okBtnClick");
        room.storyLockClick(room.locks[0]);

        Assert.True(Data.ItemBuyList.ContainsItem("202001"));
        Assert.False(Data.SpinOffUnLock[0, 0]);
        Assert.True(room.locks[0].activeSelf);
        Assert.Contains("타이밍이 되지 않았습니다", PopUpTexts);
    }

    [Fact]
    public void Couple_look_is_bought_and_worn_and_the_special_date_unlocks_the_album_and_shows_the_illustration()
    {
        ToDate(1);

        Tap("DateManager", "BuyBtnClick");
        Tap("ItemBuyPopUp", "okBtnClick");
        Assert.Equal(700, Data.Gold);
        // Buying equips the couple look and sets NowCoupleBoy to 2 for the boy passed as 1.
        Assert.Equal(2, Data.NowCoupleBoy);
        Assert.Equal("303001", Data.CharEquipData[0, ShopManager.ITEMTYPE.couple]);

        Tap("DateManager", "SpDateClick");
        PlayStory();
        // The special date unlocks album [1, 1] and adds 20 like points before the reward pop-up.
        Assert.True(Data.AlbumUnLock[1, 1]);
        Assert.Equal(20, Data.LikePoint[1]);
        Close<RewardLikePopUp>();
        Assert.Equal("illust_3", Live<IllustBtnPopUp>().illust.sprite2D.name);
    }

    [Fact]
    public void Special_date_without_the_couple_look_worn_only_asks_for_it()
    {
        ToDate(1);
        Tap("DateManager", "BuyBtnClick");
        Tap("ItemBuyPopUp", "okBtnClick");
        Tap("DateManager", "UuEquipBtnClick");

        Tap("DateManager", "SpDateClick");

        // Unequipping clears NowCoupleBoy, so the special date only shows the message and stays on
        // Date.
        Assert.Equal(0, Data.NowCoupleBoy);
        Assert.Equal("Main > MyRoom > Date", Scenes);
        Assert.Contains("커플룩을 입어야만", PopUpTexts);
    }

    [Fact]
    public void Normal_date_plays_its_story_and_raises_affection_the_first_time_only()
    {
        ToDate(1);

        Tap("DateManager", "NmDateClick");
        // The normal date first plays the alarm jingle.
        Assert.Equal("e_alarm_date", AudioController.GetCurrentMusic().audioID);
        PlayStory();
        Close<RewardLikePopUp>();
        // The tap after the reward leaves the story.
        Tap("DialogueManager", "nextDialogue");
        Assert.Equal("Main > MyRoom > Date", Scenes);
        Tap("DateManager", "NmDateClick");
        PlayStory();

        Assert.Equal("Main > MyRoom > Date", Scenes);
        Assert.True(Data.ReadXmlList.ContainsItem("StoryScene/xml/Date/date_2"));
        // The second play adds nothing: like point 1 stays at 10, and the story is recorded as
        // read.
        Assert.Equal(10, Data.LikePoint[1]);
    }

    [Fact]
    public void Coupon_codes_give_gold_a_dress_and_the_worn_package()
    {
        ToMain();
        int gold = Data.Gold;

        foreach (string code in new[] { "DRESS500001", "GOLD100", "PACKAGE101016" })
        {
            // A wrong code first: neither that tap nor the closed pop-up before pays the next code twice.
            Tap("MainManager", "couponBtnClick");
            Tap("CouponPopUp", "okBtnClicked", "NOSUCHCODE");
            Tap("CouponPopUp", "okBtnClicked", code);
            Tap("CouponPopUp", "OnCloseAniEnd");
        }

        // Only GOLD100 adds gold. The package also records item 402001 and wears set 101016.
        Assert.Equal(gold + 100, Data.Gold);
        Assert.True(Data.ItemBuyList.ContainsItem("500001"));
        Assert.True(Data.ItemBuyList.ContainsItem("402001"));
        Assert.Equal("101016", Data.CharEquipData[0, ShopManager.ITEMTYPE.set]);
    }

    [Fact]
    public void Used_unknown_and_offline_coupons_give_nothing()
    {
        ToMain();
        Tap("MainManager", "couponBtnClick");
        // Redeems GOLD100 before Restart so that it counts as used afterwards.
        Tap("CouponPopUp", "okBtnClicked", "GOLD100");
        Restart();
        ToMain();
        int gold = Data.Gold;

        Tap("MainManager", "couponBtnClick");
        Tap("CouponPopUp", "okBtnClicked", "GOLD100");
        Tap("CouponPopUp", "okBtnClicked", "NOSUCHCODE");
        // Offline is reset in finally so later tests run online.
        Engine.Offline = true;
        try
        {
            Tap("CouponPopUp", "okBtnClicked", "GOLD100");
        }
        finally
        {
            Engine.Offline = false;
        }

        // None of the three attempts changes gold, and the offline one opens the network warning.
        Assert.Equal(gold, Data.Gold);
        Assert.Contains("WarningPopUp", Layers);
        Assert.Contains("네트워크 환경이 원활하지 않습니다.", PopUpTexts);
    }

    [Fact]
    public void Time_event_active_today_gives_its_gold_with_its_pop_up()
    {
        ToMyRoom();

        // Today's time event adds 100 to the 120 daily gold.
        Assert.Equal(120 + 100, Data.Gold);
        Assert.Contains("이벤트 보상으로 100골드를 받았습니다.", PopUpTexts);
    }

    [Fact]
    public void Sharing_an_illustration_pays_its_gold_once_per_network()
    {
        Data.AlbumUnLock[0, 1] = true;
        ToMain();
        Download();
        Tap("MainManager", "RecordBtnClicked");
        int gold = Data.Gold;
        // Hidden and shown again, the SNS manager still reports each post once.
        GameObject sns = Singleton<Ray_SNSManager>.Instance.gameObject;
        sns.SetActive(false);
        sns.SetActive(true);

        Tap("RecordManager", "SpecialDateClick");
        Tap("SNSImageShare", "twitBtnClicked");
        Tap("SNSImageShare", "FaceBtnCliked");
        Close<IllustBtnPopUp>();
        Tap("RecordManager", "SpecialDateClick");

        // The two posts pay 60 in total and opening the illustration again adds nothing. Both
        // share buttons are hidden.
        Assert.Equal(gold + 60, Data.Gold);
        Assert.True(Data.SharedIDList.ContainsItem("illust_1twitter"));
        SNSImageShare share = Live<IllustBtnPopUp>().share;
        Assert.False(share.twitBtn.activeSelf);
        Assert.False(share.faceBookBtn.activeSelf);
    }

    [Fact]
    public void New_look_card_shares_a_screenshot_for_gold()
    {
        ToDate(1);
        Tap("DateManager", "BuyBtnClick");
        Tap("ItemBuyPopUp", "okBtnClick");
        int gold = Data.Gold;

        Tap("SNSImageShareScreenShot", "twitBtnClicked");

        Assert.Equal(gold + 20, Data.Gold);
        // Posting the new-look screenshot pays 20, logs the post and hides its button.
        Assert.Contains(Engine.Log, l => l.StartsWith("Twitter post"));
        Assert.False(Live<LookChangeSharePopUp>().share.twitBtn.activeSelf);
    }

    [Fact]
    public void Affection_check_shows_the_five_boys_and_the_picker_opens_the_chosen_boys_room()
    {
        ToMyRoom();
        Data.LikePoint.addPoint(3, 40);

        Tap("MyRoomManager", "LikeCheckClick");
        // The five labels show each boy's points in order, and only index 3 was raised.
        Assert.Equal("0 0 0 40 0", string.Join(" ", Live<LikeCheckPopUp>().likeLabel.Select(l => l.text)));
        Tap("MyRoomManager", "GoHisRoomBtnClicked");
        Tap("HisRoomPopUp", "boyBtnClick", "3");

        Assert.Equal("Main > MyRoom > HisRoom", Scenes);
        Assert.Equal("승현의 방", Live<HisRoomManager>().roomTitle.text);
    }

    [Fact]
    public void Spin_off_and_date_invites_open_his_room_and_the_date_for_that_boy()
    {
        ToMyRoom();
        PopUps.SpinOffPopUpOpen(2);
        Tap("SpinOffPopUp", "okBtnClick");
        // Accepting the invite opens the invited boy's room directly on Main.
        Assert.Equal("Main > HisRoom", Scenes);
        Assert.Equal("주호의 방", Live<HisRoomManager>().roomTitle.text);

        PopUps.DatePopUpOpen(4);
        Tap("DatePopUp", "okBtnClick");
        Assert.Equal("Main > Date", Scenes);
        // The date invite opens Date at the invited page.
        Assert.Equal(4, DateManager.page);
    }

    [Fact]
    public void Follow_link_pays_its_gold_once_when_the_player_comes_back()
    {
        ToMyRoom();
        ShareManager share = Live<ShareManager>();
        int gold = Data.Gold;

        for (int i = 0; i < 2; i++)
        {
            // Each pass opens the link and returns from pause. The link opens both times, but only
            // the first return pays 50 and hides the new mark.
            Tap("ShareManager", "DoOnClickSharebtn", "goBtn2");
            Tap("ShareManager", "OnApplicationPause", "false");
        }

        Assert.Equal(gold + 50, Data.Gold);
        Assert.Equal(2, Engine.OpenedUrls.Count(u => u.Contains("twitter")));
        Assert.False(share.goBtns[2].transform.Find("Sprite").gameObject.activeSelf);
    }

    [Fact]
    public void Event_marks_and_dont_show_today_are_saved()
    {
        ToMain();
        Close<RewardGoldPopUp>();
        Assert.Contains("SpecialEventPopUp_1", Layers);
        // Ticks "don't show today". The other event pop-up then sets its Twitter mark on the
        // return from pause.
        Tap("SpecialEventPopUp_1", "setCheckbox", "true");
        Open<SpecialEventPopUp>();
        Tap("SpecialEventPopUp", "twitBtnClicked");
        Tap("SpecialEventPopUp", "OnApplicationPause", "false");
        Assert.True(Live<SpecialEventPopUp>().marks[1].activeSelf);

        Restart();
        ToMain();

        // After Restart the ticked pop-up does not open, and mark 1 is still set on a new copy of
        // the other pop-up.
        Assert.Empty(PopUps.GetComponentsInChildren<SpecialEventPopUp_1>(true));
        Assert.Equal(new[] { false, true, false }, Open<SpecialEventPopUp>().marks.Select(m => m.activeSelf));
    }
}
