/*
 * Shows a cover screen before a story. The calling scene passes a StoryCoverData under
 * "CoverData". StartWithData stores it, and setStoryCover colors the cover by type, sets both
 * titles and swaps the music. It also loads a background or an illustration and, for competition
 * and date covers, places a character prefab. A touch runs the data's OnCoverTouch once; without
 * one it goes to the Story scene. StoryCoverData's file-name constructor fills its texts from a
 * StoryInfo XML table that is read once and cached in a static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoryCoverManager : BCScene 
{
    public enum CoverType
    {
        NmEpisode,
        Competition,
        Date,
        SpDate,
        SpinOff,
        Ending,
    }

    public class StoryCoverData
    {
        public class StoryInfo
        {
            public string xmlFileName;
            public string mainTitle;
            public string subTitle;
            public string BgImage;
            public string StoryTitle;
        }

        /// <summary>
        /// Shared by all instances and loaded on the first use of the file-name constructor, so
        /// later covers skip the XML read.
        /// </summary>
        private static List<StoryInfo> infos;

        public CoverType type;
        public string mainTitle;
        public string subTitle;
        public string BgImg;
        public string StoryTitle;
        public EventDelegate.Callback OnCoverTouch;

        public StoryCoverData()
        {
            type = CoverType.NmEpisode;
            mainTitle = subTitle = BgImg = String.Empty;
            OnCoverTouch = null;
        }
        public StoryCoverData(CoverType _type, string _mainTitle, string _subTitle, string _BgImgPath,EventDelegate.Callback _OnCoverTouch)
        {
            type = _type;
            mainTitle = _mainTitle;
            subTitle = _subTitle;
            BgImg = _BgImgPath;
            OnCoverTouch = _OnCoverTouch;
        }
        /// <summary>
        /// Looks up entries by xmlFileName. If several entries match, the last one wins. With no
        /// match, the titles and image stay empty and StoryTitle stays null.
        /// </summary>
        public StoryCoverData(CoverType _type,string StoryFileName,EventDelegate.Callback _OnCoverTouch = null)
        {
            type = _type;
            OnCoverTouch = _OnCoverTouch;

            mainTitle = subTitle = BgImg = String.Empty;

            if (infos == null) infos = XmlParser.Read<StoryInfo>("StoryCoverScene/xml/StoryInfo");

            for (int i = 0; i < infos.Count; i++)
            {
                if (infos[i].xmlFileName == StoryFileName)
                {
                    mainTitle = infos[i].mainTitle;
                    subTitle = infos[i].subTitle;
                    BgImg = infos[i].BgImage;
                    StoryTitle = infos[i].StoryTitle;
                }
            }
        }
    }

    /// <summary>
    /// coverColor and sound are both indexed by the CoverType ordinal, so each needs six entries in
    /// enum order.
    /// </summary>
    public Color[] coverColor;
    public UI2DSprite coverImage;
    public UISprite ColorSprite;
    public Transform obj;
    public MentBubble Title;
    public MentBubble subTitle;

    readonly string commonPath = "Character/Prefab/StoryCover/";
    readonly string[] datePrefabs = new string[] { "date_jihyunho", "date_kangahun", "date_seojuho", "date_choiseunghyun", "date_jungjisung" };
    readonly string[] sound = new string[] { "e_episode", "e_alarm_competiton", "e_alarm_date", "e_alarm_date", "e_alarm_spinoff", "e_episode"};

    private StoryCoverData CoverData = new StoryCoverData();

    void Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false);

        Debug.Log("shopHero:" + Singleton<ShopManager>.Instance.mainCharacters[0].Count);

    }

    void setStoryCover(CoverType type,string mainTitle,string subTitle,string BgImg)
    {
        // Worked example: SpDate has ordinal 3, so it takes coverColor[3] and plays
        // "e_alarm_date".
        ColorSprite.color = coverColor[(int)type];
        Title.setMent(mainTitle);
        this.subTitle.setMent(subTitle);

        AudioController.GetCurrentMusic().FadeOut(0.1f);
        AudioController.PlayMusic(sound[(int)type]).FadeIn(0.1f);

        AssetBundle prefabBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);

        AssetBundle imgBundle;
        string path = "Bg/";
        // Any image name containing "bg_" comes from the bg bundle; all others come from the
        // illust bundle. Both use the same name plus ".png".
        if (BgImg.Contains("bg_"))
        {
            imgBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.bg);
        }
        else
        {
            path = "Illust/";
            imgBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.illust);
        }

        coverImage.sprite2D = imgBundle.LoadAsset<Sprite>(BgImg + ".png");



        string prefab = string.Empty;
        // Date indexes datePrefabs with DateManager.page, which must be 0 to 4. Every other type
        // leaves prefab empty, and nothing is placed.
        switch (type)
        {
            case CoverType.Competition:
                prefab = "competition";
                break;
            case CoverType.Date:
                prefab = datePrefabs[DateManager.page];
                break;
        }

        if (prefab != string.Empty)
        {
            // The instance is placed under obj at the origin with unit scale.
            Transform prefabObj = Instantiate(prefabBundle.LoadAsset<GameObject>(prefab + ".prefab").transform) as Transform;

            prefabObj.parent = obj;
            prefabObj.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            prefabObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// The callback is cleared after it runs, so a second touch takes the other branch and replaces
    /// the scene with Story.
    /// </summary>
    public void ScreenTouch()
    {
        baseManager.fadeDuration = 0.5f;

        if (CoverData.OnCoverTouch != null)
        {
            CoverData.OnCoverTouch();
            CoverData.OnCoverTouch = null;
        }
        else
        {
            Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true);
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), null);
        }
    }

    /// <summary>
    /// Without a "CoverData" key the default data is kept and nothing is drawn; its null callback
    /// sends a touch straight to the Story scene.
    /// </summary>
    public override void StartWithData(Dictionary<string, object> datas)
    {
        if (datas.ContainsKey("CoverData"))
        {
            Debug.Log("coverdata");
            CoverData = (StoryCoverData)datas["CoverData"];


            Debug.Log(((StoryCoverData)datas["CoverData"]).mainTitle);
            Debug.Log(CoverData.mainTitle);

            setStoryCover(CoverData.type, CoverData.mainTitle, CoverData.subTitle, CoverData.BgImg);
        }
    }
}
