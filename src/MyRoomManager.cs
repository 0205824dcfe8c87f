/*
 * Runs the room hub scene. It sets which room buttons show for the stored RoomState, and the main
 * button leads to the next episode story, a competition step or the ending, depending on that
 * state. Story flows are chained through callbacks on DialogueManager.OnEndDialogue. Package,
 * mid-ad and review checks are queued on the static OnStart event, so they fire on the next Start
 * of this scene once the story returns here. Start also grants a daily reward, opens the package
 * popups once per process and sets the package buttons from the purchase list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MyRoomManager : BCScene
{

    public enum RoomState
    {
        Normal,
        Competition,
        Ending
    }
    public enum EndingState
    {
        Before,
        Start,
        Select,
        Result
    }
    public GameObject[] myRoomBtns;
    public Transform ParticlePos;
    public Transform HeroinePos;

    public GameObject packageBtn;
    public GameObject packageBtn2;
    /// <summary>
    /// Static, so it outlives scene reloads; Start clears it, and packagePageOpen fills it at most
    /// once until the next Start.
    /// </summary>
    public static BCLayer packagePopUp;
    /// <summary>
    /// Holds hooks queued by the episode-end handler; Start invokes them once and then clears them.
    /// </summary>
    private static event EventDelegate.Callback OnStart;

    private bool isUseAd;
    
    public class MyRoomLogic
    {
        /// <summary>
        /// Builds the ending story list. Slot 0 plays first through StoryXmlPath, slot 4 is the
        /// common normal-ending choice, and each completed index from LikePoint fills the slot
        /// given by its position in MyroomToIntroIdx. Completed index 3 sits at position 5, so it
        /// fills storys[5]. The non-empty slots 1 to 6 are then passed to the story scene in slot
        /// order.
        /// </summary>
        public void StartEnding()
        {
            
            Singleton<DataTable>.Instance.EndingState = EndingState.Start;

            EndingLogicManager logic = new EndingLogicManager();

            List<int> MyroomToIntroIdx = new List<int>() { 5, 2, 0, 1, 6, 3, 4 };

            string[] storys = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            storys[0] = logic.CommonEndingPath + "ending_choice_before";
            storys[4] = logic.CommonEndingPath + "normalending_choice";

            int[] usualIdxs = Singleton<DataTable>.Instance.LikePoint.getCompltIdxs();
            for (int i = 0; i < usualIdxs.Length; i++)
            {
                storys[MyroomToIntroIdx.IndexOf(usualIdxs[i])] = logic.CommonEndingPath + logic.EndingIntroXml[usualIdxs[i]];
            }

            DataTable.StoryXmlPath = storys[0];

            List<string> storyList = new List<string>();
            for (int i = 1; i < storys.Length; i++)
            {
                if (storys[i] != string.Empty)
                {
                    storyList.Add(storys[i]);
                }
            }

            // When the story ends, the state moves to Select and the Ending scene replaces the
            // current one.
            DialogueManager.OnEndDialogue += () => {
                Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true);
                Singleton<MasterPopUpManager>.Instance.setTitleTxt("엔딩 선택");
                Singleton<DataTable>.Instance.EndingState = EndingState.Select;
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Ending.ToString());
            };

            Dictionary<string, object> param = new Dictionary<string, object>
                {
                    { "storys", storyList.ToArray() },
                    {"title", "엔딩"}
                };
            DialogueManager.ignorePopUpCheck = true;
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Story.ToString(), param);
        }
    }
    MyRoomLogic logic = new MyRoomLogic();

    /// <summary>
    /// Normal shows every button and Competition hides all but the first; both set the first
    /// button's label sprite. Ending only swaps that sprite and leaves the buttons' active states
    /// unchanged.
    /// </summary>
    private void setMyRoomState(RoomState state)
    {
        switch (state) {
            case RoomState.Normal:
                for (int i = 0; i < myRoomBtns.Length; i++) {
                    myRoomBtns[i].SetActive(true);
                }
                myRoomBtns[0].transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_p3_2_1_txt1";
                break;
            case RoomState.Competition:
                for (int i = 1; i < myRoomBtns.Length; i++) {
                    myRoomBtns[i].SetActive(false);
                }
                myRoomBtns[0].transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_p3_2_1_txt1";
                break;
            case RoomState.Ending:
                myRoomBtns[0].transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_p3_2_1_txt2";
                break;
        }
    }
    public void GoSchoolBtnClicked()
    {
        RoomState state = Singleton<DataTable>.Instance.RoomState;
        switch (state)
        {
            case RoomState.Normal:
                {
                    // The competition check runs first; when it opens a competition story, the
                    // method returns before the button sound.
                    if (CompetitionCheck()) {
                        return;
                    }
                    // Episode 7, for example, loads "StoryScene/xml/Episode/episode_7".
                    string StoryName = "episode_" + Singleton<DataTable>.Instance.Episode;
                    DataTable.StoryXmlPath = "StoryScene/xml/Episode/" + StoryName;
                    var coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.NmEpisode, StoryName);
                    coverData.OnCoverTouch = () =>
                    {
                        // These two subscribe their end-of-dialogue handlers before the one below,
                        // so their handlers run before the episode bookkeeping.
                        SpinOffPop();
                        DatePop();

                        DialogueManager.OnEndDialogue += () =>
                        {
                            // Queued for the next Start of this scene; by then Episode is already
                            // incremented, so these checks see the next episode's number.
                            OnStart += packageCheck;
                            OnStart += midAdCheck;
                            OnStart += reviewCheck;

                            Singleton<DataTable>.Instance.Episode += 1;
                            // Finishing episode 20 makes Episode 21 and switches the room to the
                            // ending flow.
                            if (Singleton<DataTable>.Instance.Episode > 20)
                            {
                                Singleton<DataTable>.Instance.RoomState = MyRoomManager.RoomState.Ending;
                            }
                        };
                        Dictionary<string, object> storyParam = new Dictionary<string, object>
                {
                    {"title", coverData.StoryTitle}
                };
                        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), storyParam);
                    };
                    Dictionary<string, object> param = new Dictionary<string, object>
                {
                    {"CoverData", coverData}
                };
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), param);
                    // Sends the episode about to play, because the increment happens only after
                    // its dialogue ends.
                    Day7OfferwallAds.Instance.SendFirstTimeExperience("Episode_" + Singleton<DataTable>.Instance.Episode);
                }
                break;
            case RoomState.Competition:
                // CompResult 0 pushes the competition scene, 1 and 2 play the lose or win story,
                // and any other value is only logged.
                switch (Singleton<DataTable>.Instance.CompResult)
                {
                    case 0:
                        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Competition.ToString());
                        break;
                    case 1://lose - 스토리
                        new CompetitionManager.CompetitionLogic().loseStory();
                        break;
                    case 2://win - 스토리
                        new CompetitionManager.CompetitionLogic().winStory();
                        break;
                    default:
                        Debug.LogError("GoSchoolBtnClicked Competition error CompResult : " + Singleton<DataTable>.Instance.CompResult);
                        break;
                }
                break;
            case RoomState.Ending:
                string content = "당신의 매력도와 호감도에 따라 \n마지막으로 만날 수 있는 상대가 달라집니다.\n\n이대로 외출하시겠습니까?";
                Singleton<MasterPopUpManager>.Instance.EndingCheckPopUpOpen(content, string.Empty, "외출하기", "돌아가기", logic.StartEnding);
                break;
        }
        AudioController.Play("e_button");
    }
    public void GoDateBtnClicked()
    {
        // NowCoupleBoy is read as 1-based with 0 for none: 3 opens page 2, and 0 opens page 0.
        int idx = 0;
        if (Singleton<DataTable>.Instance.NowCoupleBoy > 0) {
            idx = Singleton<DataTable>.Instance.NowCoupleBoy - 1; 
        }
        DateManager.page = idx;
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Date.ToString());
        AudioController.Play("e_button");
    }
    public void GoHisRoomBtnClicked()
    {
        Singleton<MasterPopUpManager>.Instance.HisRoomPopUpOpen();
        AudioController.Play("e_button");
    }
    public void GoRecordBtnClicked()
    {
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Record.ToString(), null);
        AudioController.Play("e_button");
    }
    public void LikeCheckClick()
    {
        Singleton<MasterPopUpManager>.Instance.LikeCheckPopUpOpen();
        AudioController.Play("e_button");
    }
    public void LookChangeParticle()
    {
        // The prefab is loaded on every call.
        Transform obj = Resources.Load<Transform>("Particle/star1");

        Transform par = Instantiate(obj);
        par.parent = ParticlePos;

        // Setting parent keeps the world position, so the prefab's local position, rotation and
        // scale are copied onto the clone to place it relative to ParticlePos.
        par.localPosition = obj.localPosition;
        par.localRotation = obj.localRotation;
        par.localScale = obj.localScale;
        AudioController.Play("e_lookchange");
    }

	void Awake () {

        AssetBundle bundle = GameBundleManager.BundleLogic.getAssetBundle( GameBundleManager.BundleName.character);
        Transform character = bundle.LoadAsset<GameObject>("HeroineCharacter.prefab").transform;
        // The prefab is deactivated before Instantiate, so the clone starts inactive and its
        // components wake only after it is parented, scaled and placed under HeroinePos.
        character.gameObject.SetActive(false);
        Transform charobj = Instantiate(character);
        charobj.parent = HeroinePos;
        charobj.localScale = new Vector3(1, 1, 1);
        charobj.localPosition = new Vector3(0, 0, 0);
        charobj.gameObject.SetActive(true);
	}
    void Start()
    {
        // Reset on each start of the scene, so packagePageOpen can capture a new popup.
        packagePopUp = null;
        isUseAd = Day7ADLib.Instance.isUseDay7Ad();

        Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false);
        baseManager.ActiveBanner(true);        

        setMyRoomState(Singleton<DataTable>.Instance.RoomState);
        dailyRewardCheck();
        
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();

        // isPackageView is static, so the automatic package popups open only on the first Start in
        // a process; later episodes rely on packageCheck.
        if (!isPackageView)
        {
            if (!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_1"))
            {
                packagePageOpen();
            }
            if (!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_2"))
            {
                packagePageOpen2();
            }
            isPackageView = true;
        }
        packageBtnCheck();

        // Runs the hooks queued when an episode ended, then clears them so each fires only once.
        if (OnStart != null)
        {
            OnStart();
            OnStart = null;
        }
        AudioController.PlayMusic("bgm_myroom");
    }
    /// <summary>
    /// Compares only the day of year of the server time and LastTime. On a change it clears the
    /// package-check list, resets the video count, grants 120 gold, stores the new time and opens
    /// the reward popup. When the server time failed, nothing is reset or granted.
    /// </summary>
    private void dailyRewardCheck()
    {
        if (Singleton<TimeManager>.Instance.isSuccess) { //서버 시간을 못불러왔을 땐 패스
            var date = Singleton<TimeManager>.Instance.Now;
            if (date.DayOfYear != Singleton<DataTable>.Instance.LastTime.DayOfYear)//서버 시간과 마지막 실행 일자 비교
            {
                Singleton<DataTable>.Instance.IsPackageCheck.delete();//패키지 체크 초기화
                Singleton<DataTable>.Instance.VideoCount = 0;//광고보기 초기화
                GoldManager.gainGold(120);
                //골드와 시간 저장
                Singleton<DataTable>.Instance.LastTime = Singleton<TimeManager>.Instance.Now;

                Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen("하루 한 번 출석보상", "축하합니다!", 120, null, isWait:true);
            }
        }
        else {
            Debug.LogError("[game] getServerTime failed");        
        }
    }

    /// <summary>
    /// Stores the 0-based competition index passed in by CompetitionCheck and replaces the scene
    /// with the competition.
    /// </summary>
    private void Competition(int number)
    {
        Singleton<DataTable>.Instance.RoomState = RoomState.Competition;
        Singleton<DataTable>.Instance.Competition = number;
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Competition.ToString());        
    }
    /// <summary>
    /// Episodes 5, 13 and 17 map to competitions 1, 2 and 3. At Episode 13, idx is 1, so if
    /// Competition is below 2 the story "competition_2" is pushed, and true tells the caller to
    /// skip the normal episode.
    /// </summary>
    private bool CompetitionCheck()
    {
        List<int> episode = new List<int>() { 5, 13, 17 };
        if (episode.Contains(Singleton<DataTable>.Instance.Episode))
        {
            int idx = episode.IndexOf(Singleton<DataTable>.Instance.Episode);
            if (Singleton<DataTable>.Instance.Competition < idx + 1)
            {
                string StoryName = "competition_" + (idx + 1);
                DataTable.StoryXmlPath = "StoryScene/xml/Competition/" + StoryName;
                var coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.Competition, StoryName);
                coverData.OnCoverTouch = () => 
                {
                    DialogueManager.OnEndDialogue += () => {
                        // idx is captured here, so the 0-based index reaches Competition only
                        // after the story ends.
                        Competition(idx);
                    };
                    DialogueManager.ignorePopUpCheck = true;

                    Dictionary<string, object> storyParam = new Dictionary<string, object>
                        {
                            {"title", coverData.StoryTitle}
                        };
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), storyParam);
                };
                Dictionary<string, object> param = new Dictionary<string, object>
                {
                    {"CoverData", coverData}
                };
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), param);
                
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The two lists are parallel: Episode 9 is at position 2, so the popup opens with 4 once the
    /// dialogue ends. Returns whether a handler was queued.
    /// </summary>
    private bool SpinOffPop()
    {
        List<int> appearEpisode = new List<int>() { 5, 7, 9, 10, 14 };
        List<int> spinCh = new List<int>() { 2, 0, 4, 1, 3 };
        if (appearEpisode.Contains(Singleton<DataTable>.Instance.Episode))
        {
            int idx = appearEpisode.IndexOf(Singleton<DataTable>.Instance.Episode);
            DialogueManager.OnEndDialogue += () => {
                Singleton<MasterPopUpManager>.Instance.SpinOffPopUpOpen(spinCh[idx]);                
            };                
            return true;
        }
        return false;
    }
    /// <summary>
    /// Candidates are the positions of the five IDs not yet in ItemBuyList. If only positions 0 and
    /// 3 are missing, possiblelist is {0, 3}; Random.Range with int bounds excludes the upper
    /// bound, so randomIdx is 0 or 1 and the popup gets 0 or 3. When all five are bought, nothing
    /// is queued.
    /// </summary>
    private bool DatePop()
    {
        List<int> appearEpisode = new List<int>() { 3, 6, 11, 13, 17 };
        if (appearEpisode.Contains(Singleton<DataTable>.Instance.Episode))
        {
            List<int> possiblelist = new List<int>();//안산 색이 없는 애들 index넣기
            string[] anSah = { "302001", "303001", "304001", "305001", "306001" };
            for (int i = 0; i < anSah.Length; i++)
            {
                if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(anSah[i]))
                {
                    possiblelist.Add(i);
                }
            }
            int randomIdx = -1;
            if (possiblelist.Count > 0)
            {
                randomIdx = UnityEngine.Random.Range(0, possiblelist.Count);
                int idx = possiblelist[randomIdx];
                DialogueManager.OnEndDialogue += () => {
                    Singleton<MasterPopUpManager>.Instance.DatePopUpOpen(idx);                
                };                
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Runs from OnStart, so Episode already points past the finished one. Finishing episode 2
    /// gives 3, and the popup shows if ads are in use and no review is recorded.
    /// </summary>
    private void reviewCheck()
    {
        if (isUseAd)
        {
            List<int> appearEpisode = new List<int>() { 3, 9 };
            if (appearEpisode.Contains(Singleton<DataTable>.Instance.Episode) && !Singleton<DataTable>.Instance.IsReview) {
                Singleton<MasterPopUpManager>.Instance.ReviewPopUpOpen();
            }
        }
    }
    /// <summary>
    /// Same timing as reviewCheck: after episodes 2 and 8 finish, each package popup is offered
    /// again unless its check entry exists.
    /// </summary>
    private void packageCheck()
    {
        List<int> appearEpisode = new List<int>() { 3, 9 };
        if (appearEpisode.Contains(Singleton<DataTable>.Instance.Episode))
        {
            if (!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_1"))
            {
                packagePageOpen();
            }
            if (!Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem("pkg_2"))
            {
                packagePageOpen2();
            }
        }
    }
    /// <summary>
    /// Does nothing once the package item is bought. The share popup is opened and stored only
    /// while packagePopUp is null, so repeated calls before the next Start keep the first one.
    /// </summary>
    public void packagePageOpen()
    {
        string pkg1 = "101016";
        if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(pkg1))
        {
            Singleton<MasterPopUpManager>.Instance.PackagePopUpOpen();
            
            if (packagePopUp == null)
            {
                Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(pkg1, 0);
                packagePopUp = Singleton<MasterPopUpManager>.Instance.nowpop;
            }
        }
    }
    public void packagePageOpen2()
    {
        string pkg2 = "500001";
        if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(pkg2))
        {
            // Opens only while that package item is unbought.
            Singleton<MasterPopUpManager>.Instance.PackagePopUpOpen2();
        }
    }
    private static bool isPackageView = false;
    /// <summary>
    /// Each button shows only while its package item is not in ItemBuyList.
    /// </summary>
    public void packageBtnCheck()
    {
        string pkg1 = "101016";
        packageBtn.SetActive(!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(pkg1));
        string pkg2 = "500001";
        packageBtn2.SetActive(!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(pkg2));
    }
    /// <summary>
    /// Also runs through OnStart, so the mid ad shows after episodes 3, 10 and 16 finish.
    /// </summary>
    private void midAdCheck()
    {
        List<int> episode = new List<int>() { 4, 11, 17 };
        if (episode.Contains(Singleton<DataTable>.Instance.Episode))
        {
            Day7ADLib.Instance.ShowADMid();
        }
    }
}
