/*
 * Shows a paged record album. Awake opens the record bundle and reads AlbumInfo entries from XML.
 * setPage fills the labels for a page and, for each picture slot, loads an unlocked or locked
 * image based on DataTable.AlbumUnLock. The click handlers use the page that setPage stored to
 * pick a date minicut, an illustration or an ending. The button sound is skipped on the first
 * setPage call only.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordManager : BCScene 
{
    public class RecordData
    {
        /// <summary>
        /// Both arrays are indexed by page, so only pages 0 to 4 have entries.
        /// </summary>
        public string[] 
            Dt_MinicutList =
			new string[]{ "datecut_1", "datecut_2", "datecut_3", "datecut_4", "datecut_5"},
            SpDt_IllustList =
			new string[]{ "illust_1", "illust_3", "illust_5", "illust_7", "illust_9" };
    }

    public class AlbumInfo
    {
        public string name;
        public string body;
        public string detail;
    }

    public enum UnLockInfo
    {
        NormalDate = 0,
        SpecialDate = 1,
        Ending = 2
    }
    RecordData rData = new RecordData();

    const string xmlPath = "RecordScene/xml/";
    const string resPath = "RecordScene/";

	public UISprite icon;
    public UILabel name;
    public UILabel body;
    public UILabel detail;
    public UI2DSprite[] pictures;
    public BoxCollider[] openBtns;
    public Animator Box;
    AssetBundle bundle;
    List<AlbumInfo> Info = new List<AlbumInfo>();
    int page;
    bool isBtnSound;

	
	/// <summary>
	/// Only the toggle being switched on changes the page, so the one switching off does not
	/// trigger a second load.
	/// </summary>
	public void onToggleChange(bool value, int num)
    {
        if(value)
        {
            setPage(num);          
        }
    }

    /// <summary>
    /// num indexes Info and the first dimension of AlbumUnLock; slot i indexes the second. Worked
    /// example: on page 1, an unlocked slot 0 loads "picture_p12_1_2.png" with its collider
    /// enabled; a locked slot 0 loads the "_lock" variant with its collider disabled.
    /// </summary>
    public void setPage(int num)
    {
        page = num;
		icon.spriteName = "picture_" + (num + 1);
        name.text = Info[num].name;
        body.text = Info[num].body;
        detail.text = Info[num].detail;

        for (int i = 0; i < pictures.Length; i++)
        {            
            if (Singleton<DataTable>.Instance.AlbumUnLock[num, i])
            {
                pictures[i].sprite2D = bundle.LoadAsset<Sprite>(string.Format("picture_p12_{0}_{1}.png", i + 1, num + 1));
                openBtns[i].enabled = true;

            }
            else 
            {
                pictures[i].sprite2D = bundle.LoadAsset<Sprite>(string.Format("picture_p12_{0}_{1}_lock.png", i + 1, num + 1));
                openBtns[i].enabled = false;
            }
        }
        
        Box.enabled = true;
        Box.PlayInFixedTime("Btns");

        if(isBtnSound)
            AudioController.Play("e_button");

        // isBtnSound starts false, so the first page is set silently.
        isBtnSound = true;
    }

    public void NormalDateClick()
    {
        Singleton<MasterPopUpManager>.Instance.DateMinicutBtnPopUpOpen(rData.Dt_MinicutList[page]);
        AudioController.Play("e_button");
    }

    public void SpecialDateClick()
    {
        Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(rData.SpDt_IllustList[page]);
        AudioController.Play("e_button");
    }

    /// <summary>
    /// Stores the page as the selected ending before loading that ending with the flag set to true.
    /// </summary>
    public void HappyEndingClick()
    {
        EndingLogicManager logic = new EndingLogicManager();
        Singleton<DataTable>.Instance.EndingSelect = page;
        logic.LoadEnding(page, true);
        AudioController.Play("e_button");
    }

    void Awake()
    {
        // setPage loads its pictures from this bundle, so setPage needs it assigned first.
        bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.record);
        Info = XmlParser.Read<AlbumInfo>(xmlPath + "AlbumInfo");
    }

    void Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, false, true, true);
        Singleton<MasterPopUpManager>.Instance.setTitleTxt("생활기록부");
        baseManager.ActiveBanner(true);
    }

    void OnDisable()
	{
        
	}
}
