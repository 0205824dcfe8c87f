/*
 * Shows the heroine next to one boy, both dressed in that page's couple outfit, and lets the
 * player buy, equip or unequip that outfit and start that page's normal or special date story.
 * Awake loads the heroine once from the character bundle and reads both date lists from XML. Start
 * reopens the last chosen toggle; setPage then rebuilds the boy and picks a display state from
 * ownership and equip data. The static page, coupleItem and boy are shared by every click handler,
 * so setPage must have run before any of them. Date handlers add OnEndDialogue callbacks that
 * grant like points only the first time each date is played.
 */
using UnityEngine;
using System.Collections.Generic;

public class DateManager : BCScene
{
    public class DateInfo
    {
        /// <summary>
        /// Filled by XmlParser: likePoint is granted after a date's first play, xmlFile names the
        /// story file and datePlace is shown on the place labels.
        /// </summary>
        public int likePoint = 0;
        public string xmlFile = string.Empty;
        public string datePlace = string.Empty;
    }

    public ItemButtonManager button;
    public UILabel cost;
    public Transform ParticlePos;
    public Animator Door;

	public HeroineCharacter Heroine;
	public GameObject veil;
	Character boy;

	public Transform left;
	public Transform right;

	public UIToggle[] toggles;
	public UILabel[] places;
	public GameObject tip;

	/// <summary>
	/// Static, so the last chosen page survives a reload of this scene and Start reopens on it. It
	/// indexes toggles, both date lists and CoupleSetInfo, while boy prefabs use page + 1.
	/// </summary>
	public static int page = 0;

	ItemMetaData coupleItem;

	private static readonly Color origin = new Color(1f, 1f, 1f);
	private static readonly Color dark = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Replaced in Awake. Each list is indexed by page, so it needs an entry for every toggle.
    /// </summary>
    private List<DateInfo> NormalDate = new List<DateInfo>();
    private List<DateInfo> SpecialDate = new List<DateInfo>();

    AssetBundle bundle;

    public UIPanel goFramePanel;

	void Awake()
	{
		// Kept in a field because setPage loads a new boy prefab from it on every page change.
		bundle = GameBundleManager.BundleLogic.getAssetBundle (GameBundleManager.BundleName.character);

		GameObject origin = bundle.LoadAsset<GameObject> ("HeroineCharacter.prefab");
		// The widget is added to the loaded prefab itself, once, so every later instance already
		// carries it.
		if (origin.GetComponent<UIWidget>() == null)
			origin.AddComponent<UIWidget>();
		Transform hr = ((GameObject)Instantiate(origin)).GetComponent<Transform>();

		// Resetting local scale and position after reparenting makes the heroine sit exactly on
		// the left anchor.
		hr.parent = left;
		hr.localScale = new Vector3(1f, 1f, 1f);
		hr.localPosition = new Vector3(0f, 0f, 0f);

		Heroine = hr.GetComponent<HeroineCharacter>();
		Heroine.isEquipableCharacter = false;
		hr.gameObject.SetActive(true);

        NormalDate = XmlParser.Read<DateInfo>("DateScene/xml/NormalDateInfo", false, false, false);
        SpecialDate = XmlParser.Read<DateInfo>("DateScene/xml/SpecialDateInfo", false, false, false);

        // Clipping stays off until setPage switches it to SoftClip.
        goFramePanel.clipping = UIDrawCall.Clipping.None;
	}

    void Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false);
        // Swapping from and to reverses the tween of the toggle that opens selected. Setting its
        // value to true selects it, so setPage can run through onToggleChange.
        var tp = toggles[page].GetComponent<TweenPosition>();
        var temp = tp.from;
        tp.from = tp.to;
        tp.to = temp;
        toggles[page].value = true;

		AudioController.PlayMusic ("bgm_coupleroom");
    }

	void ActiveTip()
	{
		tip.SetActive(true);
	}

	public void onToggleChange(bool value, int num)
	{
		// Only the newly selected toggle rebuilds the page, so a toggle being switched off does no
		// work.
		if(value) setPage(num);
	}
    
    public void setPage(int num)
	{
		page = num;

        places[0].text = NormalDate[page].datePlace;
        places[1].text = SpecialDate[page].datePlace;
        
        // The couple item for this page supplies both outfit images, the price and the ID used by
        // every ownership, equip and date check.
        coupleItem = Singleton<ShopManager>.Instance.getShopItemData[Singleton<ShopManager>.Instance.CoupleSetInfo[page].ID];

		// The heroine wears the item's equipImg_w image and the boy wears its equipImg_m image.
		string headPart = coupleItem.equipImg_w;
		Heroine.setPartByItem(ShopManager.ITEMTYPE.couple, headPart);
		Heroine.setDefaultPart(ShopManager.ITEMTYPE.face);
			

        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every old boy is removed.
        for (int i = 0; i < right.childCount; i++)
            Destroy(right.GetChild(i).gameObject);

		// The prefab name table is offset by one, so page 0 loads entry 1.
		boy = Instantiate(bundle.LoadAsset<GameObject>(DataTable.chPrefabName[page + 1] + ".prefab").GetComponent<Character>());
		// Unlike the heroine, the widget is added to each instance, because this prefab itself is
		// not changed.
		boy.gameObject.AddComponent<UIWidget>();

		boy.transform.parent = right;
		boy.transform.localScale = new Vector3(1f, 1f, 1f);
		boy.transform.localPosition = new Vector3(0f, 0f, 0f);
		boy.isEquipableCharacter = false;
		boy.gameObject.SetActive(true);
		
		string headPart1 = coupleItem.equipImg_m;
		boy.setPartByItem(ShopManager.ITEMTYPE.couple, headPart1);
			

		// There are three states. If the item is not bought, its price is shown with the veil,
		// dark tint and Sale button. If it is bought but not equipped in slot 0, the veil, dark
		// tint and UnEquipped button are shown. If it is equipped, the veil is hidden, the
		// original colour returns and the button shows Equip.
		if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(coupleItem.ID))
        {
            if(Singleton<DataTable>.Instance.CharEquipData.containsItem(0, coupleItem.ID))
            {
                veil.SetActive(false);
                setCharColor(origin);
                button.setBtnState(EquipItemManager.ItemState.Equip);
            }
            else
            {
                veil.SetActive(true);
                setCharColor(dark);
                button.setBtnState(EquipItemManager.ItemState.UnEquipped);
            }
        }
        else
        {
            cost.text = coupleItem.price.ToString();
            veil.SetActive(true);
            setCharColor(dark);
            button.setBtnState(EquipItemManager.ItemState.Sale);
        }

        // Clears heart particles left by LookChangeParticle on the previous page.
        NGUITools.DestroyChildren(ParticlePos);

        Door.PlayInFixedTime("OpenDoor");
        tip.SetActive(false);
        // The tip is hidden while the door opens and shown again one second later.
        Invoke("ActiveTip", 1);

        AudioController.Play("open_dressroom");

        goFramePanel.clipping = UIDrawCall.Clipping.SoftClip;
	}


	public void BuyBtnClick()
	{
        Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(coupleItem.ID, 0, page + 1);

		// The share popup just opened is captured here, so the cancel path can destroy it and the
		// purchase path can pass it to AddWaitLayer.
		var pop = Singleton<MasterPopUpManager>.Instance.nowpop;

        Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(coupleItem,
															 226 ,
															 306 ,
		delegate
		{
			Singleton<ShopManager>.Instance.BuyItem(coupleItem.ID,
											   delegate
			{
                // The heart effect is suppressed for the equip that follows a purchase, and the
                // flag is restored afterwards so a normal Equip click still plays it.
                isParticle = false;
                EquipBtnClick();
                isParticle = true;

                AddWaitLayer(pop);
                                        
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("스페셜 데이트가 오픈되었습니다.");
			});
		}, delegate {Destroy(pop.gameObject);});
        AudioController.Play("e_button");
	}

    bool isParticle = true;

	public void EquipBtnClick()
	{
        // Only one boy keeps the couple slot. For example, if boy 1 is current and page 2 is
        // shown, boy 1's couple entry is set to "0" before boy 3 becomes current.
        if (page + 1 != Singleton<DataTable>.Instance.NowCoupleBoy)
        {
            Singleton<DataTable>.Instance.CharEquipData[Singleton<DataTable>.Instance.NowCoupleBoy, ShopManager.ITEMTYPE.couple] = "0";
        }

        Singleton<DataTable>.Instance.NowCoupleBoy = page + 1;

        // The veil, colour and button change only in the callback, after CoupleEquipItem reports
        // back.
        Singleton<ShopManager>.Instance.CoupleEquipItem(0, page + 1, coupleItem.ID,
        delegate
        {
            veil.SetActive(false);
            setCharColor(origin);
            button.setBtnState(EquipItemManager.ItemState.Equip);
        }, true);

        if(isParticle)
            LookChangeParticle();

        AudioController.Play("e_button");
    }

    public void UuEquipBtnClick()
	{
        // 0 is the value that marks no boy as the current couple.
        Singleton<DataTable>.Instance.NowCoupleBoy = 0;
        Singleton<ShopManager>.Instance.CoupleUnEquipItem(0, page + 1, coupleItem.ID,
		delegate
		{
			veil.SetActive(true);
			setCharColor(dark);
			button.setBtnState(EquipItemManager.ItemState.UnEquipped);
		}, true);
        AudioController.Play("e_button");
    }	

	/// <summary>
	/// Tints every UI2DSprite under both characters. It needs boy, so it only works after setPage
	/// has run.
	/// </summary>
	void setCharColor(Color c)
	{
		var temp = Heroine.GetComponentsInChildren<UI2DSprite>();
		foreach(var element in temp) element.color = c;

		temp = boy.GetComponentsInChildren<UI2DSprite>();
		foreach(var element in temp) element.color = c;
	}

	public void NmDateClick()
	{
        // Pushes the story cover scene. Touching the cover replaces it with the Story scene, using
        // the same file name set in StoryXmlPath.
        string pathz = NormalDate[page].xmlFile;

        DataTable.StoryXmlPath = "StoryScene/xml/Date/" + pathz;
        StoryCoverManager.StoryCoverData data = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.Date, pathz);
        data.OnCoverTouch = delegate 
        {
            // The flag is read when the cover is touched and set only when the dialogue ends.
            // Until a date has been finished once, every play adds the reward handler again.
            if (!Singleton<DataTable>.Instance.IsDateLikeCheck[(int)DataTable.DateType.Normal, page])
            {
                DialogueManager.OnEndDialogue += delegate
                {

                    // Points go to LikePoint slot page, while the popup gets page + 2 as its name
                    // ID. For example, page 0 adds to slot 0 and shows name ID 2.
                    int[] tempNames = new int[] { page + 2 };
                    int[] tempPoints = new int[] { NormalDate[page].likePoint };

                    Singleton<DataTable>.Instance.LikePoint.addPoint(page, tempPoints[0]);
                    Singleton<DataTable>.Instance.IsDateLikeCheck[(int)DataTable.DateType.Normal, page] = true;

                    Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(tempNames, tempPoints);
                };
            }

            var dic = new Dictionary<string, object>();
            dic.Add("title", data.StoryTitle);

            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), dic);
        };

		var dicTo = new Dictionary<string, object>();
		dicTo.Add("CoverData", data);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), dicTo);

        AudioController.Play("e_button");
	}

	public void SpDateClick()
	{
		// The special date opens only while this page's couple item is equipped in slot 0.
		if (Singleton<DataTable>.Instance.CharEquipData.containsItem (0, coupleItem.ID)) {
			string pathz = SpecialDate [page].xmlFile;

			DataTable.StoryXmlPath = "StoryScene/xml/Date/" + pathz;
			StoryCoverManager.StoryCoverData data = new StoryCoverManager.StoryCoverData (StoryCoverManager.CoverType.SpDate, pathz);

			data.OnCoverTouch = delegate {
                
				if (!Singleton<DataTable>.Instance.IsDateLikeCheck[(int)DataTable.DateType.Special, page])
				{
					DialogueManager.OnEndDialogue += delegate
					{

						int[] tempNames = new int[] { page + 2 };
						int[] tempPoints = new int[] { SpecialDate[page].likePoint };

						Singleton<DataTable>.Instance.LikePoint.addPoint(page, tempPoints[0]);
						Singleton<DataTable>.Instance.IsDateLikeCheck[(int)DataTable.DateType.Special, page] = true;

						Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(tempNames, tempPoints);
					};
				}

				// Added on every play: this handler unlocks album entry [page, 1] and shows the
				// special date illustration for this page.
				DialogueManager.OnEndDialogue += delegate
				{
					Singleton<DataTable>.Instance.AlbumUnLock [page, 1] = true;

					var temp = new RecordManager.RecordData ();
					Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen (temp.SpDt_IllustList [page], null);
				};
				var dic = new Dictionary<string, object> ();
				dic.Add ("title", data.StoryTitle);

				BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString (), dic);
			};

			var dicTo = new Dictionary<string, object> ();
			dicTo.Add ("CoverData", data);
			BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString (), dicTo);
		} 
		else {
            Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("커플룩을 입어야만 진행할 수 있습니다.");
		}
        AudioController.Play("e_button");
    }

    public void LookChangeParticle()
    {
        Transform temp = Resources.Load<Transform>("Particle/heart");

        // The prefab's local values are copied before reparenting and applied after it. Setting
        // parent keeps world values, which would otherwise change the particle's local transform.
        var tempPos = temp.localPosition;
        var tempRot = temp.localRotation;
        var tempsc = temp.localScale;

        var tempT = Instantiate(temp);

        tempT.parent = ParticlePos;
        tempT.localPosition = tempPos;
        tempT.localRotation = tempRot;
        tempT.localScale = tempsc;

        AudioController.Play("e_lookchange");
    }
	
}
