/*
 * Drives the game from boot through the title screen into its first scenes, checking what each
 * step shows and saves. Each test starts through the GameTest helpers, such as Boot or ToMain,
 * then taps handlers by object and method name. It then reads the scene stack, the open layers and
 * the saved Data. Restart between two boots checks that values and once-per-day rewards survive.
 * The last two tests build bare GameObjects to exercise the language components and the screenshot
 * script on their own.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>Back to the title, which loads anew, then its start button.</summary>
    static void BackToTitleAndStart()
    {
        // Pops the stack back to the Main scene by name, so the scene path is "Main" again before
        // the next start adds one scene on top. Settle comes before the tap so the title has
        // loaded again when its button is pressed.
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.Main.ToString());
        GameHost.Settle();
        Tap("MainManager", "StartBtnClicked");
    }

    [Fact]
    public void Consent_asks_for_the_permission_ticks_the_start_button_opens_the_privacy_page_and_goes_to_the_intro()
    {
        Boot();
        Tap("Permission", "DoOnClickAgree01");
        // Agreeing to the first terms also grants the platform permission and shows the pop-up
        // holding the tick box and the privacy link.
        Assert.True(Day7AdPlugin.AndroidInterface.checkPermission());
        Assert.True(GameObject.Find("Popup").activeSelf);

        Tap("Permission", "DoOnClickAgreeCheck");
        // Ticking the box enables the start button's collider.
        Assert.True(GameObject.Find("2DSprite_btn").GetComponent<BoxCollider>().enabled);
        Tap("Permission", "DoOnClickPrivacy");
        // The privacy link opens exactly one URL; the second agree then leaves the permission
        // screen for Intro.
        Assert.Single(Engine.OpenedUrls);
        Tap("Permission", "DoOnClickAgree02");

        Assert.Equal("Intro", Scenes);
    }

    [Fact]
    public void Title_screen_gives_the_daily_gold_with_the_event_pop_up_and_its_buttons_work()
    {
        ToMain();
        // A fresh player's daily reward is 120 gold. Its pop-up comes first, and the event pop-up
        // appears only once it is closed.
        Assert.Equal(120, Data.Gold);
        Assert.Equal("RewardGoldPopUp", Layers);
        Close<RewardGoldPopUp>();
        Assert.Equal("SpecialEventPopUp_1", Layers);
        Close<SpecialEventPopUp_1>();

        // Sound toggles on each tap: the first turns it off and sets the listener volume to 0, and
        // the second sets it back to 1.
        Tap("MainManager", "soundBtnClick");
        Assert.False(Data.IsSoundOn);
        Assert.Equal(0, AudioListener.volume);
        Tap("MainManager", "soundBtnClick");
        Assert.Equal(1, AudioListener.volume);

        Tap("MainManager", "couponBtnClick");
        Tap("MainManager", "EventBtnClicked");
        // The event button opens the gold charge pop-up on its free panel.
        Assert.True(Live<GoldChargePopUp>().freePanel.activeSelf);
        Tap("MainManager", "Event2BtnClicked");
        // Event2 adds no layer: the coupon and charge pop-ups stay, and the current pop-up becomes
        // the event pop-up.
        Assert.Equal("CouponPopUp, GoldChargePopUp", Layers);
        Assert.IsType<SpecialEventPopUp_1>(PopUps.nowpop);
    }

    [Fact]
    public void Daily_reward_and_event_reset_come_once_per_server_day_and_not_when_the_server_time_fails()
    {
        // The time server does not answer.
        string server = GameServer.Url;
        // Stops the server but leaves its address in GAME_SERVER, so the time request goes to an
        // address that no longer answers.
        GameServer.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
        Data.IsEventCheck = true;
        ToMain();
        // With no server time, no daily gold is paid, the saved "don't show today" flag is kept
        // and no pop-up opens.
        Assert.False(Singleton<TimeManager>.Instance.isSuccess);
        Assert.Equal(0, Data.Gold);
        Assert.True(Data.IsEventCheck);
        Assert.Equal("", Layers);

        Restart();
        ToMain();
        // After Restart the time lookup succeeds: 120 gold is paid and the event check is cleared
        // for the new day.
        Assert.Equal(120, Data.Gold);
        Assert.False(Data.IsEventCheck);
        // The new day's reset comes before the front ad closes, so the event pop-up shows.
        Assert.Equal("RewardGoldPopUp, SpecialEventPopUp_1", CloseAll());
        // "Don't show today" ticked, then a second start on the same server day.
        Data.IsEventCheck = true;
        Restart();
        ToMain();
        // On the same server day gold stays at 120 and nothing opens, even though the flag was set
        // again.
        Assert.Equal(120, Data.Gold);
        Assert.Equal("", Layers);
    }

    [Fact]
    public void Start_with_the_bundles_cached_goes_on_by_the_saved_progress()
    {
        Data.LastName = "김";
        Data.UserName = "하나";
        ToMain();
        // Download fills the bundle cache, so the start button skips the download prompt and goes
        // to the prologue while the new-game flag is set.
        Download();
        Tap("MainManager", "StartBtnClicked");
        Assert.Equal("Main > Prologue", Scenes);

        // The start target follows the saved state. Not new goes to MyRoom, Select goes to Ending,
        // and Result loads the story of the ending in EndingSelect; with 5, that path ends in
        // "normalending".
        Data.IsNewGame = false;
        BackToTitleAndStart();
        Assert.Equal("Main > MyRoom", Scenes);
        Data.EndingState = MyRoomManager.EndingState.Select;
        BackToTitleAndStart();
        Assert.Equal("Main > Ending", Scenes);
        Data.EndingState = MyRoomManager.EndingState.Result;
        Data.EndingSelect = 5;
        BackToTitleAndStart();
        Assert.Equal("Main > Story", Scenes);
        Assert.EndsWith("normalending", DataTable.StoryXmlPath);
    }

    [Fact]
    public void Name_entry_keeps_the_pop_up_on_an_empty_name_and_saves_both_names_before_the_prologue()
    {
        ToMain();
        Download();
        Tap("MainManager", "StartBtnClicked");
        GameHost.Set("InsertNamePopUp", "lastNameInput", "김");
        // With only the last name filled, okBtnClick keeps the pop-up: no close animation plays
        // and no name is saved.
        Tap("InsertNamePopUp", "okBtnClick");
        Assert.Empty(Live<InsertNamePopUp>().GetComponent<Animator>().played);
        Assert.Equal("", Data.LastName);

        GameHost.Set("InsertNamePopUp", "userNameInput", "하나");
        Tap("InsertNamePopUp", "okBtnClick");
        // After okBtnClick and the end of the close animation, both names are saved and the
        // prologue loads.
        Tap("InsertNamePopUp", "OnCloseAniEnd");

        Assert.Equal("김하나", Data.LastName + Data.UserName);
        Assert.Equal("Main > Prologue", Scenes);
    }

    [Fact]
    public void Start_without_the_bundles_asks_then_the_resource_scene_downloads_them_and_goes_on()
    {
        ToMain();
        Tap("MainManager", "StartBtnClicked");
        // Without cached bundles, the start button first asks with an OK/Cancel pop-up. OK and its
        // close animation push the Resource scene.
        Assert.IsType<OkCancelPopUp>(PopUps.nowpop);
        Tap("OkCancelPopUp", "Ok");
        Tap("OkCancelPopUp", "OnCloseAniEnd");

        Assert.Equal("Main > Resource", Scenes);
        // After the download, the label shows the applying text, the cache check passes and the
        // name pop-up opens over the Resource scene.
        Assert.Equal("적용중...", Live<GameBundleManager>().progressLabel.text);
        Assert.True(new GameBundleManager.BundleLogic().CacheCheck());
        Assert.Equal("InsertNamePopUp", Layers);

        // The title is not loaded under the download scene; the names still lead to the prologue.
        GameHost.Set("InsertNamePopUp", "lastNameInput", "김");
        GameHost.Set("InsertNamePopUp", "userNameInput", "하나");
        Tap("InsertNamePopUp", "okBtnClick");
        Tap("InsertNamePopUp", "OnCloseAniEnd");
        Assert.Equal("Main > Prologue", Scenes);
    }

    [Fact]
    public void A_bundle_missing_on_the_server_shows_the_failure_pop_up_and_ok_quits()
    {
        // Keeps the real bundle folder so finally can restore it, and later tests see every bundle
        // again.
        string server = Engine.BundlesFolder;
        try
        {
            Engine.BundlesFolder = Path.Combine(prefs, "server");
            // Copies every bundle folder except "ending" into a new folder and points the engine
            // at it, so one bundle is absent.
            foreach (string dir in Directory.GetDirectories(server).Where(d => Path.GetFileName(d) != "ending"))
            {
                string to = Directory.CreateDirectory(Path.Combine(Engine.BundlesFolder, Path.GetFileName(dir))).FullName;
                foreach (string file in Directory.GetFiles(dir))
                {
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
                }
            }
            ToMain();
            Tap("MainManager", "StartBtnClicked");
            Tap("OkCancelPopUp", "Ok");
            Tap("OkCancelPopUp", "OnCloseAniEnd");
            // The missing bundle opens the failure pop-up. The quit request waits until its button
            // and close animation have run.
            Assert.Contains("OkPopUpManager", Layers);
            Assert.False(Engine.QuitRequested);

            Tap("OkPopUpManager", "EndLayer");
            Tap("OkPopUpManager", "OnCloseAniEnd");
            Assert.True(Engine.QuitRequested);
        }
        finally
        {
            Engine.BundlesFolder = server;
        }
    }

    [Fact]
    public void Prologue_plays_its_five_states_and_stories_then_opens_the_room_and_saves_the_flags()
    {
        Data.LastName = "김";
        Data.UserName = "하나";
        ToMain();
        Download();
        Tap("MainManager", "StartBtnClicked");
        // On each pass the prologue state ends, prologue_i loads, and one tap finishes it and
        // returns to the prologue. After the fifth story the room opens instead.
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal("Main > Prologue", Scenes);
            Tap("PrologueState", "StateEnd");
            Assert.Equal("Main > Story", Scenes);
            Assert.Equal("StoryScene/xml/Prologue/prologue_" + i, DataTable.StoryXmlPath);
            Tap("DialogueManager", "nextDialogue");
        }
        Assert.Equal("Main > MyRoom", Scenes);
        // Finishing the prologue sets IsPrologue and clears IsNewGame.
        Assert.True(Data.IsPrologue);
        Assert.False(Data.IsNewGame);
    }

    [Fact]
    public void Saved_values_survive_a_restart_and_a_fresh_start_has_the_defaults()
    {
        Boot();
        // Fresh defaults: 0 gold, sound on, new game, empty last name, episode 1 and ending state
        // Before.
        Assert.Equal((0, true, true, "", 1), (Data.Gold, Data.IsSoundOn, Data.IsNewGame, Data.LastName, Data.Episode));
        Assert.Equal(MyRoomManager.EndingState.Before, Data.EndingState);
        Data.Gold = 250;
        Data.IsSoundOn = false;
        Data.IsNewGame = false;
        Data.LastName = "Kim";
        Data.Episode = 7;
        Data.EndingState = MyRoomManager.EndingState.Select;
        // Changes one value of each saved kind. Album flag [0, 1] is set and then cleared, so the
        // test also checks that false is written back.
        Data.LikePoint.addPoint(2, 40);
        Data.AlbumUnLock[1, 2] = true;
        Data.AlbumUnLock[0, 1] = true;
        Data.AlbumUnLock[0, 1] = false;
        Data.ItemBuyList.addItem("101016");

        Restart();
        Boot();

        Assert.Equal((250, false, false, "Kim", 7), (Data.Gold, Data.IsSoundOn, Data.IsNewGame, Data.LastName, Data.Episode));
        Assert.Equal(MyRoomManager.EndingState.Select, Data.EndingState);
        // Like point 2 was raised by 40 and point 1 was left alone, so the difference is 40
        // whatever both start at.
        Assert.Equal(40, Data.LikePoint[2] - Data.LikePoint[1]);
        Assert.Equal((true, false), (Data.AlbumUnLock[1, 2], Data.AlbumUnLock[0, 1]));
        Assert.True(Data.ItemBuyList.ContainsItem("101016"));
        // The saved last name does not appear as plain text in the prefs file.
        Assert.DoesNotContain("Kim", File.ReadAllText(Path.Combine(prefs, "playerprefs.json")));
    }

    [Fact]
    public void Language_components_apply_the_global_languages_text_font_and_image()
    {
        GameObject g = new GameObject("title");
        // The object stays inactive while the components and their keys, fonts and sprites are
        // set, so all are ready when it is activated.
        g.SetActive(false);
        UILabel label = g.AddComponent<UILabel>();
        UnityEngine.UI.Text text = g.AddComponent<UnityEngine.UI.Text>();
        UI2DSprite sprite = g.AddComponent<UI2DSprite>();
        g.AddComponent<TransLanguageNGUI>().TextKey = "title_start";
        TransLanguage trans = g.AddComponent<TransLanguage>();
        trans.TextKey = "title_record";
        trans.font = Enumerable.Range(0, 5).Select(i => new Font()).ToArray();
        g.AddComponent<TransImageNGUI>().image = Enumerable.Range(0, 5).Select(i => new Sprite { name = "title_" + i }).ToArray();
        g.SetActive(true);
        Engine.Frame();
        // With the default language, each component uses element 0 of its arrays and the Korean
        // text for its key.
        Assert.Equal(("게임 시작", "생활기록부", "title_0"), (label.text, text.text, sprite.sprite2D.name));

        // Setting the global language updates the components at once, with no frame before the
        // next check. English uses element 4 of the font and sprite arrays.
        Singleton<TransLanguageManager>.Instance.GlobalLanguage = TransLanguageManager.LanguageType.ENG;

        Assert.Equal(("Start", "Album", "title_4"), (label.text, text.text, sprite.sprite2D.name));
        Assert.Same(trans.font[4], text.font);
    }

    [Fact]
    public void Screenshots_write_a_png_of_the_colliders_size()
    {
        GameObject g = new GameObject("shot");
        g.AddComponent<BoxCollider>().size = new Vector3(30, 20, 0);
        g.AddComponent<Camera>();
        screenShot shot = g.AddComponent<screenShot>();

        // The hi-res shot waits for a frame. The two direct calls return a sprite and a texture at
        // the collider's 30 by 20 size.
        shot.TakeHiResShot();
        Engine.Frame();
        Sprite sprite = shot.takeScreenShot();
        Texture2D texture = shot.takeScreenShotTexture2d();

        // Exactly two screenshot log lines name a 30x20 file.
        Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("Took screenshot") && l.Contains("/screen_30x20_")));
        byte[] png = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath, "screen_30x20_*.png").First());
        // A PNG stores width and height big-endian in bytes 16 to 23. For sizes under 256 only the
        // low bytes, 19 and 23, are non-zero, so they read 30 and 20.
        Assert.Equal((30, 20), (png[19], png[23]));
        Assert.Equal((30f, 20f), (sprite.rect.width, sprite.rect.height));
        Assert.Equal((30, 20), (texture.width, texture.height));
    }
}
