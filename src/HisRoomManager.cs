/*
 * Runs a character's room scene, with the character index taken from DataTable.hisRoomBoyIdx in
 * Awake. The room shows that character's background, prefab, title and a random line, plus two
 * gift items that can be bought and equipped. Awake builds HisRoomLogic and reads two XML tables
 * into arrays of character by two. Start fires the one-shot OnStart event, builds the room, then
 * checks the story locks. HisRoomLogic opens each of the two spin-off stories from the ending
 * flag, the episode count and whether the matching gift is bought; buying an item equips it and
 * runs the lock check again.
 */
using UnityEngine;
using CielaSpike;
using System.Collections.Generic;
using System;

public class HisRoomManager : BCScene {

	/// <summary>
	/// Second dimension of both tables: two stories and two lines per character.
	/// </summary>
	const int mentCount = 2;
	const string HisMindStoryXmlPath = "HisRoomScene/xml/HisMindInfo";
	const string HisMentXmlPath = "HisRoomScene/xml/HisRoomMent";

	string [,] hisMindStorys;
	string[,] hisMents;

	/// <summary>
	/// Start invokes this once and then sets it to null, so each subscription fires at most once.
	/// </summary>
	public static event EventDelegate.Callback OnStart;

	public HisRoomLogic logic;

	public EquipItemManager[] Items;
	public List<GameObject> locks;
	public Transform CharObj;
	public UILabel roomTitle;

	public MentBubble boyMent;

	public Transform ParticlePos;
	public UI2DSprite bg;
	/// <summary>
	/// Cleared around the equip that runs after a purchase, so that equip skips the particle.
	/// </summary>
	bool isParticle = true;

	[System.Serializable]
	public class HisMindStory {
		public string story1;
		public string story2;
	}

	[System.Serializable] 
	public class HisMent {
		public string ment1;
		public string ment2;
	}

	/// <summary>
	/// Holds one character's gift item IDs and background name, and the rules that open the two
	/// spin-off stories.
	/// </summary>
	public class HisRoomLogic {
		private const string ItemInfoXmlPath = "Shop/boyItemInfoData";

		public int BoyIdx;

		public string[,] boyItemIDs;

		public string bg = string.Empty;

		/// <summary>
		/// Leaves boyItemIDs null and bg empty; only the indexed constructor loads them.
		/// </summary>
		public HisRoomLogic() {BoyIdx = 0;}
		public HisRoomLogic(int _BoyIdx) {
			BoyIdx = _BoyIdx;
			// Each XML row gives the two item IDs of one character, so row i belongs to character
			// index i.
			List<boyItemInfo> list = XmlParser.Read<boyItemInfo>(ItemInfoXmlPath);
			boyItemIDs = new string[list.Count, 2];
			for(int i = 0; i < list.Count; i++) {
				boyItemIDs[i, 0] = list[i].ItemId_1;
				boyItemIDs[i, 1] = list[i].ItemId_2;
			}
			// The index must be 0 to 4; any other value throws IndexOutOfRangeException.
			string[] bgs = new string[]{"bg_21", "bg_23", "bg_24", "bg_25", "bg_26"};
			bg = bgs[_BoyIdx];
		}

		[System.Serializable]
		public class boyItemInfo {
			public string ItemId_1;
			public string ItemId_2;
		}

		/// <summary>
		/// Story 0 opens once an ending has been seen or the episode count passes a per-character
		/// threshold; story 1 opens only after an ending. Example: for BoyIdx 3 the threshold is
		/// 14, so Episode 15 returns true and Episode 14 returns false.
		/// </summary>
		public bool SpinOffTimingCheck(int btnIdx) {
			switch(btnIdx) {
			case 0:
				//엔딩 본 유저 봉인 풀기 (엔딩 이후는 에피소드 체크x)
				if(Singleton<DataTable>.Instance.IsHasEnding == true) {
					return true;			
				}
				Dictionary<int, int> episodeTiming = new Dictionary<int, int>() {{0, 7}, {1, 10}, {2, 5}, {3, 14}, {4, 9}};
				// A BoyIdx outside 0 to 4 throws KeyNotFoundException here.
				int timing = episodeTiming[BoyIdx];
				if(Singleton<DataTable>.Instance.Episode > timing) {
					return true;
				} 
				return false;
			case 1:
				//엔딩 본 유저만 내용 잠금가능
				return Singleton<DataTable>.Instance.IsHasEnding;
			default:
				Debug.LogError("[pebble] HisRoomLogic SpinOffTimingCheck error. btnIdx : "+btnIdx);
				return false;
			}
		}

		/// <summary>
		/// True when the gift for that story index (item 0 or 1 of this character) is in the buy
		/// list; any other index logs an error and returns false.
		/// </summary>
		public bool SpinOffItemCheck(int itemIdx) {

			switch(itemIdx) {
			case 0:
				return Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(boyItemIDs[BoyIdx, itemIdx]);
			case 1:
				return Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(boyItemIDs[BoyIdx, itemIdx]);
			default:
				Debug.LogError("[pebble] HisRoomLogic SpinOffTimingCheck error. itemIdx : "+itemIdx);
				return false;
			}

		}
	}

	/// <summary>
	/// Slot i shows item column i of the character, so Items may hold at most two entries.
	/// </summary>
	void setHisRoom(int boyIdx) {

		//itemButton Setting
		for(int i = 0; i < Items.Length; i++) {
			Items[i].SetItem(Singleton<ShopManager>.Instance.getShopItemData[logic.boyItemIDs[boyIdx, i]], i);
			Items[i].OnBuyBtnClick = ItemBuy;
			Items[i].OnEquipBtnClick = ItemEquip;
			Items[i].OnUnEquipBtnClick = ItemUnEquip;
			//itemState Setting
			if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(logic.boyItemIDs[boyIdx, i])) { //buy
				// Equip data is keyed by character index plus one, the same key ItemEquip uses
				// through BoyIdx+1.
				if(Singleton<DataTable>.Instance.CharEquipData.containsItem(boyIdx+1, logic.boyItemIDs[boyIdx, i])) { //equip
					Items[i].setItemState(EquipItemManager.ItemState.Equip);
				} else { //buy but unequipped
					Items[i].setItemState(EquipItemManager.ItemState.UnEquipped);
				}
			} else { //not buy
				Items[i].setItemState(EquipItemManager.ItemState.Sale);
				
				//방 선물 구입리스트 오픈타이밍을 확인하면서 불가능해사 notSale
				bool timingCheck = logic.SpinOffTimingCheck(i);
				if(i == 1) {
					if(!timingCheck) {
						Items[i].setItemState(EquipItemManager.ItemState.NotSale);
					}
				}
			}
		} // for

		//배경이미지 불러오기
		AssetBundle assetbundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.bg);
		// The background is looked up in the bg bundle as logic.bg plus ".png".
		bg.sprite2D = assetbundle.LoadAsset<Sprite>(logic.bg + ".png");

		//캐릭터 프리팹 불러오기
		AssetBundle chAssetbundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
		// Prefab names are indexed by character index plus one.
		Transform character = Instantiate(chAssetbundle.LoadAsset<GameObject>(DataTable.chPrefabName[boyIdx+1] + ".prefab").transform) as Transform; 
		// Parented under CharObj, then scale and position are reset so the character sits at the
		// holder's origin.
		character.parent = CharObj;
		character.localScale = new Vector3(1f, 1f, 1f);
		character.localPosition = new Vector3(0f, 0f, 0f);
		character.gameObject.SetActive(true);

		string[] titleNames = new string[]{"현호", "아훈", "주호", "승현", "지성"};
		roomTitle.text = titleNames[boyIdx] + "의 방";

		// With integer arguments the upper bound is excluded, so randIdx is 0 or 1, picking one of
		// the two lines.
		int randIdx = UnityEngine.Random.Range(0, 2);

		boyMent.setMent(hisMents[boyIdx, randIdx]);

		AudioController.PlayMusic(bgms[boyIdx]);

	}

	/// <summary>
	/// One music track per character, in character-index order.
	/// </summary>
	string[] bgms = new string[]{"bgm_jhhroom", "bgm_kahroom", "bgm_sjhroom", "bgm_cshroom", "bgm_jjsroom"};

	public void ItemBuy(int idx, string ID) {
		// The share popup is opened first and captured as pop, so the buy popup's callbacks can
		// queue it or destroy it.
		Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(ID, logic.BoyIdx+1, -1, null, null);

		BCLayer pop = Singleton<MasterPopUpManager>.Instance.nowpop;
		Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(Items[idx], delegate {
			Singleton<ShopManager>.Instance.BuyItem( ID, delegate {
				isParticle = false;
				ItemEquip(idx, ID);
				isParticle = true;

				//popup close
				AddWaitLayer(pop);

				//HisRoomBtn check
				lockBtnCheck();
			});
		}, delegate {
			Destroy(pop.gameObject);
		});
	} // BuyButton 

	public void ItemEquip(int idx, string ID) {
		Singleton<ShopManager>.Instance.EquipItem(logic.BoyIdx+1, ID, delegate {
			Items[idx].setItemState(EquipItemManager.ItemState.Equip);
		}, true);
		if(isParticle == true) {
			LookChangeParticle();
		}
	} // equipbutton

	public void ItemUnEquip(int idx, string ID) {
		Singleton<ShopManager>.Instance.UnEquipItem(logic.BoyIdx+1, ID, delegate {
			Items[idx].setItemState(EquipItemManager.ItemState.UnEquipped);
		}, true);
	}

	public void hisMindBtnClick(int num) {

		// num picks story 0 or 1 of the current character. The name is used both as the folder
		// under the spin-off path and as the cover key.
		string folderName = hisMindStorys[logic.BoyIdx, num];

		// Stored in the static path before the cover scene is pushed.
		DataTable.StoryXmlPath = string.Format("{0}SpinOff/{1}", "StoryScene/xml/", folderName);

		var coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.SpinOff, folderName);
		// Touching the cover replaces the current scene with the story scene and passes the
		// cover's title under "title".
		coverData.OnCoverTouch = delegate {
			var param = new Dictionary<string, System.Object>();
			param.Add("title", coverData.StoryTitle);

			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), param);
		};
		var coverparam = new Dictionary<string, System.Object>();
		coverparam.Add("CoverData", coverData);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), coverparam);
		AudioController.Play("e_button");
	} // spinoffbutton

	public void storyLockClick(GameObject obj) {
		// The story index comes from the clicked lock's position in locks. If timing is already
		// met, one notice is shown; otherwise the timing notice is shown.
		if(logic.SpinOffTimingCheck(locks.IndexOf(obj)) == true) {
			Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("캐릭터가 업그레이드 되어야 스토리가 오픈됩니다.");
		} else {
			Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("해당 스토리를 열 수 있는 타이밍이 되지 않았습니다.\n 조금만 기다려주세요!");
		}
	}

    public void LookChangeParticle() {

        // The prefab's local position, rotation and scale are read first and applied again after
        // parenting, because setting parent keeps the world position and changes the local values.
        Transform obj = Resources.Load<Transform>("Particle/Star2");
        Vector3 pos = obj.localPosition;
        Quaternion rot = obj.localRotation;
        Vector3 scale = obj.localScale;

        Transform o = Instantiate(obj) as Transform;
        o.parent = ParticlePos;
        o.localPosition = pos;
        o.localRotation = rot;
        o.localScale = scale;

        AudioController.Play("e_lookchange");
    }

	/// <summary>
	/// For each story lock, a story already unlocked stays hidden. Otherwise the story opens,
	/// records the unlock and shows a notice only when both its item is bought and its timing is
	/// met; if not, the lock stays visible. Example: story 0 with item 0 bought and Episode past
	/// the threshold unlocks once and is skipped on later checks.
	/// </summary>
	void lockBtnCheck() {
		for(int i = 0; i < locks.Count; i++) {
			//unlocked check.
			if(Singleton<DataTable>.Instance.SpinOffUnLock[logic.BoyIdx, i] == true) {
				locks[i].SetActive(false);
				continue;
			}
			//choice bg_image in item 1, 2 and lock episode check.
			if(logic.SpinOffItemCheck(i) && logic.SpinOffTimingCheck(i)) {
				Singleton<DataTable>.Instance.SpinOffUnLock[logic.BoyIdx, i] = true;
				locks[i].SetActive(false);

				string msg = string.Format("그의 속마음{0} 이야기가 오픈되었습니다.", i+1);
				Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(msg);
				continue;
			} else {
				locks[i].SetActive(true);
			}
		}

		// When neither gift item is bought, an extra hint notice appears on every check, including
		// each scene start.
		if(logic.SpinOffItemCheck(0) == false && logic.SpinOffItemCheck(1) == false) {
			string msg = "남자의 스타일을 [FF0000]UP[-]시켜주면\n[FF0000]숨겨진 그의 이야기[-]가 오픈됩니다!";
			Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(msg);
		}

	}

	void Awake() {
		// Built in Awake so it exists before Start, where setHisRoom uses it.
		logic = new HisRoomLogic(DataTable.hisRoomBoyIdx);

		List<HisMindStory> hisMindList = XmlParser.Read<HisMindStory>(HisMindStoryXmlPath);
		// Row i of each table belongs to character i.
		hisMindStorys = new string[hisMindList.Count, mentCount];
		for(int i = 0; i < hisMindList.Count; i++) {
			hisMindStorys[i, 0] = hisMindList[i].story1;
			hisMindStorys[i, 1] = hisMindList[i].story2;
		}
		
		List<HisMent> hisMentlist = XmlParser.Read<HisMent>(HisMentXmlPath);
		hisMents = new string[hisMentlist.Count, mentCount];
		for(int i = 0; i < hisMentlist.Count; i++) {
			hisMents[i, 0] = hisMentlist[i].ment1;
			hisMents[i, 1] = hisMentlist[i].ment2;
		}

	}

	void Start () {
		// The handlers run before the room is built; clearing the event keeps them from firing
		// again on the next scene start.
		if(OnStart != null) {
			OnStart();
			OnStart = null;
		}
		setHisRoom(logic.BoyIdx);
		// Runs after the room is built, and again after each purchase.
		lockBtnCheck();
		Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false);
	}
}
