/*
 * Runs the main menu scene. On Start it shows the full-screen ad and the ad icon if the ad library
 * is ready, sets the special-event button, resets daily flags and grants a daily reward using
 * server time. It then starts the music and restores the sound setting. The start and record
 * buttons subscribe a scene action to the bundle loader's completion event, and loading starts
 * only when CacheCheck returns true. StartGame picks the next scene from whether the game is new
 * and from the stored ending stage.
 */
using UnityEngine;
using System;
using System.Collections;

public class MainManager : BCScene {

	public UISprite soundBtn;
	public GameObject[] DeActives;
	public UIGrid leftBtns;
	public GameObject event2obj;
	/// <summary>
	/// Created in Awake and used by both button handlers to check the cache and load bundles.
	/// </summary>
	GameBundleManager.BundleLogic bundleMa;
	void Awake() {
		bundleMa = new GameBundleManager.BundleLogic();
	}
	
	public static void StartGame() {
		// A new game asks for names first if either name is empty; otherwise it inserts the
		// prologue after Main.
		if(Singleton<DataTable>.Instance.IsNewGame) {
			if(Singleton<DataTable>.Instance.LastName == string.Empty || Singleton<DataTable>.Instance.UserName == string.Empty) {
				Singleton<MasterPopUpManager>.Instance.InsertNamePopUpOpen();
			} else {
				PrologueManager.pState = PrologueManager.State.State_1;
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Prologue.ToString());
				//first time play log.
				Day7OfferwallAds.Instance.SendFirstTimeExperience("Prologue");
			}
		} else {
			// An existing game is routed by ending stage: Before goes to the room, Select goes to
			// the ending scene, and Start and Result run the ending logic directly.
			switch(Singleton<DataTable>.Instance.EndingState) {
			case MyRoomManager.EndingState.Before:
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.MyRoom.ToString());
				break;
			case MyRoomManager.EndingState.Start: //여기로 들어오면 안됨
				{
					var logic = new MyRoomManager.MyRoomLogic();
					logic.StartEnding();
					break;
				}
			case MyRoomManager.EndingState.Select://남자선택 씬
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Ending.ToString());
				break;
			case MyRoomManager.EndingState.Result://타이틀에서 mainscene으로 넘어올 때 로딩해서 보내주기
				var logic2 = new EndingLogicManager();
				logic2.LoadEnding(Singleton<DataTable>.Instance.EndingSelect);
				break;
			}
		}
		Day7ADLib.Instance.HideADMainIcon();
	}

	private void dailyRewardCheck() {
		// Without server time no reward is given, and only an error is logged.
		if(Singleton<TimeManager>.Instance.isSuccess) {

		DateTime date = Singleton<TimeManager>.Instance.Now;
			// Only the day of the year is compared, not the year.
			if(date.DayOfYear != Singleton<DataTable>.Instance.LastTime.DayOfYear) {

				//cash count init
				Singleton<DataTable>.Instance.IsPackageCheck.delete();
				// Daily reset: the package check is deleted, the video count is zeroed, 120 gold
				// is added and the claim time is stored, then the reward popup is shown.
				Singleton<DataTable>.Instance.VideoCount = 0;
				GoldManager.gainGold(120);
				Singleton<DataTable>.Instance.LastTime = Singleton<TimeManager>.Instance.Now;
				Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen("하루 한 번 출석보상", "축하합니다!", 120);
			}
		} else {
			Debug.LogError("[pebble] getServerTime failed");
		}
	}

	public void GoRecord() {
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Record.ToString());
		Day7ADLib.Instance.HideADMainIcon();
	}

	public void StartBtnClicked() {

		// StartGame runs when the loader raises OnCompleteLoad; loading starts here only when
		// CacheCheck returns true.
		GameBundleManager.BundleLogic.OnCompleteLoad += StartGame;
		if(bundleMa.CacheCheck()) {
			StartCoroutine(bundleMa.LoadBundles());
		}

		AudioController.Play("e_button");
	}

	public void RecordBtnClicked() {
		GameBundleManager.BundleLogic.OnCompleteLoad += GoRecord;
		if(bundleMa.CacheCheck()) {
			StartCoroutine(bundleMa.LoadBundles());
		}
		AudioController.Play("e_button");
	}

	
	public void soundBtnClick() {
		Singleton<DataTable>.Instance.IsSoundOn = !Singleton<DataTable>.Instance.IsSoundOn;
		setSoundBtn(Singleton<DataTable>.Instance.IsSoundOn);

		AudioController.Play("e_button");
	}

	private void setSoundBtn(bool value) {
		// Mutes by setting the global listener volume to 0, not by stopping sources.
		AudioListener.volume = value==false ? 0 : 1;

		string spriteName = value==false ? "btn_main_sound_off" : "btn_main_sound_on";
		// Sets both the sprite and the button's normal sprite, so the button's normal state shows
		// the same icon.
		soundBtn.GetComponent<UIButton>().normalSprite = soundBtn.spriteName = spriteName;
	}

	public void couponBtnClick() {
		Singleton<MasterPopUpManager>.Instance.CouponPopUpOpen();
		AudioController.Play("e_button");
	}

	public void EventBtnClicked() {
		// Sets the charge popup's static page to 1 before opening it.
		GoldChargePopUp.page = 1;
		Singleton<MasterPopUpManager>.Instance.ChargePopOpen();
		AudioController.Play("e_button");
		Day7ADLib.Instance.HideADMainIcon();
	}

	public void Event2BtnClicked() {
		Day7ADLib.Instance.HideADMainIcon();
		Singleton<MasterPopUpManager>.Instance.SpecialEventPopUpOpen();
		AudioController.Play("e_loveup");
	}

	private void eventTimeCheck() {
		// Hides the event button when offline or when the ad library is not in use.
		if(Application.internetReachability == NetworkReachability.NotReachable || !Day7ADLib.Instance.isUseDay7Ad()) {
			event2obj.SetActive(false);
		} else {
			event2obj.SetActive(true);
		}
	}

	/// <summary>
	/// Runs when the full-screen ad closes: opens the special event popup only if the current scene
	/// is still Main and the event flag is not set.
	/// </summary>
	private static void ClosedAdFrontDel() {
		bool isOk = (BCSceneManager.Instance.CurrentScene().name == SceneList.Main.ToString());
		if(isOk) {
			//추가 팝업 체크
			if(!Singleton<DataTable>.Instance.IsEventCheck) {
				Day7ADLib.Instance.HideADMainIcon();
				Singleton<MasterPopUpManager>.Instance.SpecialEventPopUpOpen();
			}
		}
	}

	private IEnumerator ShowADFront() {
		yield return new WaitForSeconds(0.5f);

		if(Day7ADLib.Instance.isInitSuccess) {
			Day7ADLib.Instance.ShowADFront(Day7ADLib.AniType.none);
			Day7ADLib.Instance.ShowADMainIcon();
		}
	}
	
	void Start() {
		if(Day7ADLib.Instance.isInitSuccess) {
			// ClosedAdFrontDel is passed so the event popup can follow the ad's closing.
			Day7ADLib.Instance.ShowADFront(Day7ADLib.AniType.none, ClosedAdFrontDel);
			Day7ADLib.Instance.ShowADMainIcon();
		}
		eventTimeCheck();
		// The event flag reset runs before the reward check; both need server time.
		dailyEventCheck();
		dailyRewardCheck();

		leftBtns.gameObject.SetActive(true);
		baseManager.ActiveBanner(true);
		AudioController.PlayMusic("bgm_main");
		setSoundBtn(Singleton<DataTable>.Instance.IsSoundOn);
		Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false);
	}

	private void dailyEventCheck() {
		if(Singleton<TimeManager>.Instance.isSuccess) {
			var date = Singleton<TimeManager>.Instance.Now;
			// A new day clears IsEventCheck, so ClosedAdFrontDel can show the event popup again.
			if(date.DayOfYear != Singleton<DataTable>.Instance.EventLastTime.DayOfYear) {
				Singleton<DataTable>.Instance.IsEventCheck = false;
				Singleton<DataTable>.Instance.EventLastTime = Singleton<TimeManager>.Instance.Now;
			}
		} else {
			Debug.LogError("[pebble] getServerTime failed");
		}
	}


}
