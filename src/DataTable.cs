/*
 * Keeps the player's saved progress in one singleton: the coupon, sound and flow flags,
 * timestamps, gold, names, equipment, likability points, story restore points, room and ending
 * state, and several unlock tables. Each settable property writes its new value through
 * SaveDataType.MD5Prefs under its own key as soon as it is assigned. Init, run from Awake, reads
 * every key back into memory and falls back to a default when a key is missing. Some integers
 * (Gold, Episode and others) have no cached field and read the store on every get. The nested
 * mCharEquipData, mLikePoint and mRestoreList classes wrap private arrays and lists and save them
 * as '*'-joined text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

/// <summary>
/// Every property and nested helper goes through Instance rather than this, so all reads and writes
/// land on the singleton's fields whichever DataTable object is used.
/// </summary>
public class DataTable : Singleton<DataTable>
{
    public const string storyBasePath = "StoryScene/xml/";
    public static string StoryXmlPath = string.Empty;
    /// <summary>
    /// Holds 15 prefab names, while CH_Icon holds 9 icon names; the two arrays are indexed
    /// independently.
    /// </summary>
    public static readonly string[] chPrefabName = 
    { "HeroineCharacter", "Boy1", "Boy2", "Boy3", "Boy4", "Boy5", "npc1", "npc2", "npc3", "npc4", "npc5", "npc6", "npc7", "npc8", "npc9" };
    public static readonly string[] CH_Icon = 
    { "profile_8", "profile_1", "profile_2", "profile_3", "profile_4", "profile_5", "profile_7", "profile_6", "profile_9" };
    /// <summary>
    /// Sets the number of rows in charEquipData, and so the per-character save keys, which end in
    /// the suffixes 0 to 5.
    /// </summary>
    public const int EquipableCharCount = 6;
    /// <summary>
    /// Likability thresholds, one per index. mLikePoint.getCompltIdxs compares each boosted point
    /// value against them. The array's length of 5 also sizes likePoint, IsPropose, the rows of
    /// SpinOffUnLock and the columns of IsDateLikeCheck.
    /// </summary>
    public static readonly int[] EndingConditionP = { 560, 150, 350, 450, 230 };
    /// <summary>
    /// Static and mutable, and never written to or read from the save store in this class.
    /// </summary>
    public static int hisRoomBoyIdx = 0;
    public enum Comp_Idx { COMP_1, COMP_3, COMP_245 }   // competitions of boy 1, boy 3, boys 2/4/5
    public enum DateType { Normal, Special, Choice }    // rows of IsDateLikeCheck
    private const int AlbumPageCount = 5;
    /// <summary>
    /// Sets the album unlock matrix's column count to the number of values in
    /// RecordManager.UnLockInfo.
    /// </summary>
    private static readonly int AlbumUnlockCount = 
                    Enum.GetValues(typeof(RecordManager.UnLockInfo)).Length;

    /// <summary>
    /// Each constant is a key in the save store. Changing a key's text leaves data saved under the
    /// old key unread.
    /// </summary>
    private const string PlPrf_Data_CouponID = "PlPrf_Data_CouponID";
    private const string PlPrf_Data_IsSoundOn = "PlPrf_Data_IsSoundOn";
    private const string PlPrf_Data_IsNewGame = "PlPrf_Data_IsNewGame";
    private const string PlPrf_Data_IsHasEnding = "PlPrf_Data_IsHasEnding";
    private const string PlPrf_Data_IsPrologue = "PlPrf_Data_IsPrologue";

    private const string PlPrf_Data_LastTime = "PlPrf_Data_LastTime";
    private const string PlPrf_Data_EventLastTime = "PlPrf_Data_EventLastTime";

    private const string PlPrf_Data_IsPackageCheck = "PlPrf_Data_IsPackageCheck";
    private const string PlPrf_Data_IsEventCheck = "PlPrf_Data_IsEventCheck";

    private const string PlPrf_Data_Gold = "PlPrf_Data_Gold";


    private const string PlPrf_Data_LastName = "PlPrf_Data_LastName";
    private const string PlPrf_Data_UserName = "PlPrf_Data_UserName";
    private const string PlPrf_Data_ItemBuyList = "PlPrf_Data_ItemBuyList";


    private const string PlPrf_Data_NowCoupleBoy = "PlPrf_Data_NowCoupleBoy";
    /// <summary>
    /// Used as a prefix: each character's equipment is stored under this key plus the character
    /// index.
    /// </summary>
    private const string PlPrf_Data_CharEquipData = "PlPrf_Data_CharEquipData";
    private const string PlPrf_Data_AlbumUnLock = "PlPrf_Data_AlbumUnLock";
    private const string PlPrf_Data_SpinOffUnLock = "PlPrf_Data_SpinOffUnLock";

    private const string PlPrf_Data_LikePoint = "PlPrf_Data_LikePoint";
    private const string PlPrf_Data_RestoreList = "PlPrf_Data_RestoreList";

    private const string PlPrf_Data_RoomState = "PlPrf_Data_RoomState";
    private const string PlPrf_Data_Episode = "PlPrf_Data_Episode";

    private const string PlPrf_Data_Competition = "PlPrf_Data_Competition";
    private const string PlPrf_Data_CompResult = "PlPrf_Data_CompResult";


    private const string PlPrf_Data_EndingState = "PlPrf_Data_EndingState";
    private const string PlPrf_Data_EndingSelect = "PlPrf_Data_EndingSelect";
    private const string PlPrf_Data_IsDateLikeCheck = "PlPrf_Data_IsDateLikeCheck";
    private const string PlPrf_Data_ReadXmlList = "PlPrf_Data_ReadXmlList";
    private const string PlPrf_Data_IsCompleteEvent = "PlPrf_Data_IsCompleteEvent";
    private const string PlPrf_Data_IsReview = "PlPrf_Data_IsReview";
    private const string PlPrf_Data_IsPropose = "PlPrf_Data_IsPropose";

    private const string PlPrf_Data_VideoCount = "PlPrf_Data_VideoCount";

    /// <summary>
    /// The stored key text differs from the constant's name, so the constant is what code must use
    /// to reach this list.
    /// </summary>
    private const string PlPrf_Data_SharedIDList = "PlPrf_Data_SharedImageList";
    private const string PlPrf_Data_SpecialEventMark = "PlPrf_Data_SpecialEventMark";

    private string couponID = string.Empty;
    /// <summary>
    /// Like the other cached properties, the setter updates the singleton field and then saves it
    /// at once, so the in-memory value and the stored value always change together.
    /// </summary>
    public string CouponID
    {
        get { return Instance.couponID; }
        set
        {
            Instance.couponID = value;
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_CouponID, Instance.couponID);
        }
    }    


    private bool isSoundOn = true;
    public bool IsSoundOn
    {
        get { return Instance.isSoundOn; }
        set
        {
            Instance.isSoundOn = value;
            // Booleans are stored as 1 or 0, and Init treats any stored value above 0 as true.
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_IsSoundOn, Instance.isSoundOn ? 1 : 0);
        }
    }

    private bool isNewGame = true;
    public bool IsNewGame
    {
        get { return Instance.isNewGame; }
        set
        {
            Instance.isNewGame = value;
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_IsNewGame, Instance.isNewGame ? 1 : 0);
        }
    }

    private bool isHasEnding;
    public bool IsHasEnding
    {
        get { return Instance.isHasEnding; }
        set
        {
            Instance.isHasEnding = value;
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_IsHasEnding, Instance.isHasEnding ? 1 : 0);
        }
    }


    /// <summary>
    /// The field starts as true, but Init sets it to false when no saved key exists.
    /// </summary>
    private bool isPrologue = true;
    public bool IsPrologue
    {
        get { return Instance.isPrologue; }
        set
        {
            Instance.isPrologue = value;
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_IsPrologue, Instance.isPrologue ? 1 : 0);
        }
    }


    private DateTime lastTime;
    public DateTime LastTime
    {
        get { return Instance.lastTime; }
        set
        {
            Instance.lastTime = value;
            // Saved as DateTime.ToString text, which Init turns back into a DateTime with
            // DateTime.Parse.
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_LastTime, Instance.lastTime.ToString());
        }
    }


    private DateTime eventLastTime;
    public DateTime EventLastTime
    {
        get { return Instance.eventLastTime; }
        set
        {
            Instance.eventLastTime = value;
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_EventLastTime, Instance.eventLastTime.ToString());
        }
    }

    /// <summary>
    /// A persisted list that owns its own key; Init refreshes it by calling load.
    /// </summary>
    public SaveDataType.stringSingleList IsPackageCheck = 
                new SaveDataType.stringSingleList(PlPrf_Data_IsPackageCheck);


    private bool isEventCheck;
    public bool IsEventCheck
    {
        get { return Instance.isEventCheck; }
        set
        {
            Instance.isEventCheck = value;
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_IsEventCheck, Instance.isEventCheck ? 1 : 0);
        }
    }


    /// <summary>
    /// Has no cached field: every get reads the store and returns 0 when the key has never been
    /// written.
    /// </summary>
    public int Gold
    {
        get
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_Gold))
                return SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_Gold);
            else
                return 0;
        }
        set
        {
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_Gold, value);
        }
    }


    //=====UserNameInfo



    private string lastName = string.Empty;
    private string userName = string.Empty;
    public string LastName
    {
        get { return Instance.lastName; }
        set
        {
            Instance.lastName = value;
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_LastName, Instance.lastName);
        }
    }

    public string UserName
    {
        get { return Instance.userName; }
        set
        {
            Instance.userName = value;
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_UserName, Instance.userName);
        }
    }

    public string fullName
    {
        // Joins the two parts with no separator, so "A" and "B" give "AB".
        get { return Instance.lastName + Instance.userName; }
    }

    public SaveDataType.stringSingleList ItemBuyList = 
                    new SaveDataType.stringSingleList(PlPrf_Data_ItemBuyList);

    //=======ItemShopInfo

    private int nowCoupleBoy;
    public int NowCoupleBoy
    {
        get { return Instance.nowCoupleBoy; }
        set
        {
            Instance.nowCoupleBoy = value;
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_NowCoupleBoy, Instance.nowCoupleBoy);
        }
    }

    /// <summary>
    /// One row per equippable character and one column per ShopManager.ITEMTYPE value, in enum
    /// order. The cells are null until Init calls CharEquipData.clear, which sets every cell to
    /// "0".
    /// </summary>
    private string[,] charEquipData =
                        new string[EquipableCharCount, Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length];
    public mCharEquipData CharEquipData = new mCharEquipData();

    /// <summary>
    /// A 5 by AlbumUnlockCount matrix of flags that persists under its own key.
    /// </summary>
    public SaveDataType.boolMatrix AlbumUnLock =
                 new SaveDataType.boolMatrix(PlPrf_Data_AlbumUnLock,
                            AlbumPageCount, AlbumUnlockCount);


    /// <summary>
    /// Holds one row for each EndingConditionP entry, with two flags per row.
    /// </summary>
    public SaveDataType.boolMatrix SpinOffUnLock =
                new SaveDataType.boolMatrix(PlPrf_Data_SpinOffUnLock, 
                            EndingConditionP.Length, 2);



    /// <summary>
    /// Raw points without the charisma bonus; mLikePoint adds that bonus when it reads them.
    /// </summary>
    private int[] likePoint = new int[EndingConditionP.Length];
    public mLikePoint LikePoint = new mLikePoint();
    /// <summary>
    /// Each entry records where a story was left so that it can be resumed; mRestoreList keeps the
    /// list and its saved text in step.
    /// </summary>
    private List<DialogueManager.RestoreChoice> restoreList = new List<DialogueManager.RestoreChoice>();
    public mRestoreList RestoreList = new mRestoreList();


    private MyRoomManager.RoomState roomState;
    public MyRoomManager.RoomState RoomState
    {
        get { return Instance.roomState; }
        set
        {
            // Writes to the store only when the state really changes, so assigning the same value
            // repeatedly costs nothing.
            if (Instance.roomState != value)
            {
                Instance.roomState = value;
                SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_RoomState,
                            (int)Instance.roomState);
            }
        }
    }

    public int Episode
    {
        get
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_Episode))
                return SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_Episode);
            else
                return 1;
        }
        set
        {
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_Episode, value);
        }
    }

    public int Competition
    {
        get
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_Competition))
                return SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_Competition);
            else
                return 0;
        }
        set
        {
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_Competition, value);
        }
    }

    public int CompResult
    {
        get
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_CompResult))
                return SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_CompResult);
            else
                return 0;
        }
        set
        {
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_CompResult, value);
        }
    }



    private MyRoomManager.EndingState endingState;
    public MyRoomManager.EndingState EndingState
    {
        get { return Instance.endingState; }
        set
        {
            if (Instance.endingState != value)
            {
                Instance.endingState = value;
                SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_EndingState,
                            (int)Instance.endingState);
            }
        }
    }


    public int EndingSelect
    {
        get
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_EndingSelect))
                return SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_EndingSelect);
            else
                return 0;
        }
        set
        {
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_EndingSelect, value);
        }
    }

    /// <summary>
    /// The three rows match the DateType enum (Normal, Special, Choice), and there is one column
    /// per EndingConditionP index.
    /// </summary>
    public SaveDataType.boolMatrix IsDateLikeCheck =
                new SaveDataType.boolMatrix(PlPrf_Data_IsDateLikeCheck, 3, EndingConditionP.Length);

    public SaveDataType.stringSingleList ReadXmlList =
                    new SaveDataType.stringSingleList(PlPrf_Data_ReadXmlList);

    /// <summary>
    /// Has one flag per event, sized by GoldEventPopUp.EventCount.
    /// </summary>
    public SaveDataType.boolArray IsCompleteEvent =
                    new SaveDataType.boolArray(PlPrf_Data_IsCompleteEvent, GoldEventPopUp.EventCount);

    private bool isReview;
    public bool IsReview
    {
        get { return Instance.isReview; }
        set
        {
            Instance.isReview = value;
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_IsReview, Instance.isReview ? 1 : 0);
        }
    }

    public SaveDataType.boolArray IsPropose =
                    new SaveDataType.boolArray(PlPrf_Data_IsPropose, EndingConditionP.Length);

    public int VideoCount
    {
        get
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_VideoCount))
                return SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_VideoCount);
            else
                return 0;
        }
        set
        {
            SaveDataType.MD5Prefs.mSetInt(PlPrf_Data_VideoCount, value);
        }
    }

    public SaveDataType.stringSingleList SharedIDList =
                    new SaveDataType.stringSingleList(PlPrf_Data_SharedIDList);

    public SaveDataType.boolArray SpecialEventMark =
                    new SaveDataType.boolArray(PlPrf_Data_SpecialEventMark, 3);

    /// <summary>
    /// Loading happens as soon as the component wakes, before other scripts read any properties.
    /// </summary>
    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Rebuilds every cached field and collection from the store, using the same defaults the
    /// fields would have on a fresh install (except isPrologue). Calling it again discards unsaved
    /// in-memory changes, but setters save at once, so nothing should be pending.
    /// </summary>
    public void Init()
    {
        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_CouponID))
            Instance.couponID = SaveDataType.MD5Prefs.mGetString(PlPrf_Data_CouponID);
        else
            Instance.couponID = string.Empty;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_IsSoundOn))
            Instance.isSoundOn = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_IsSoundOn) > 0 ? true : false;
        else
            Instance.isSoundOn = true;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_IsNewGame))
            Instance.isNewGame = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_IsNewGame) > 0 ? true : false;
        else
            Instance.isNewGame = true;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_IsHasEnding))
            Instance.isHasEnding = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_IsHasEnding) > 0 ? true : false;
        else
            Instance.isHasEnding = false;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_IsPrologue))
            Instance.isPrologue = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_IsPrologue) > 0 ? true : false;
        else
            Instance.isPrologue = false;


        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_LastTime))
            Instance.lastTime = DateTime.Parse(SaveDataType.MD5Prefs.mGetString(PlPrf_Data_LastTime));
        else
            Instance.lastTime = DateTime.MinValue;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_EventLastTime))
            Instance.eventLastTime = DateTime.Parse(SaveDataType.MD5Prefs.mGetString(PlPrf_Data_EventLastTime));
        else
            Instance.eventLastTime = DateTime.MinValue;


        Instance.IsPackageCheck.load();

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_IsEventCheck))
            Instance.isEventCheck = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_IsEventCheck) > 0 ? true : false;
        else
            Instance.isEventCheck = false;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_LastName))
            Instance.lastName = SaveDataType.MD5Prefs.mGetString(PlPrf_Data_LastName);
        else
            Instance.lastName = string.Empty;
        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_UserName))
            Instance.userName = SaveDataType.MD5Prefs.mGetString(PlPrf_Data_UserName);
        else
            Instance.userName = string.Empty;

        Instance.ItemBuyList.load();

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_NowCoupleBoy))
            Instance.nowCoupleBoy = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_NowCoupleBoy);
        else
            Instance.nowCoupleBoy = 0;

        // Resets every cell to "0" first, so characters with no saved key, or with an empty saved
        // string, end up with nothing equipped.
        Instance.CharEquipData.clear();

        for (int i = 0; i < EquipableCharCount; i++)
        {
            if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_CharEquipData + i.ToString()))
            {
                string savedList = (SaveDataType.MD5Prefs.mGetString(PlPrf_Data_CharEquipData + i.ToString()));
                if (savedList != string.Empty)
                {
                    // Each '*' segment has the form ITEMTYPE name, underscore, item ID. For a
                    // segment such as name_007, pair[0] is the enum name that Enum.Parse turns
                    // into a column index, and pair[1] is stored as that column's item ID.
                    string[] types = savedList.Split('*');
                    foreach (string type in types)
                    {
                        string[] pair = type.Split('_');
                        Instance.charEquipData[i, (int)Enum.Parse
                            (typeof(ShopManager.ITEMTYPE), pair[0])] = pair[1];
                    }
                }
            }
        }

        Instance.AlbumUnLock.load();
        Instance.SpinOffUnLock.load();


        // Zeroes every slot, so any index missing from the saved text stays at 0.
        Instance.LikePoint.clear();

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_LikePoint))
        {
            string savedLikePoint = SaveDataType.MD5Prefs.mGetString(PlPrf_Data_LikePoint);
            if (savedLikePoint != string.Empty)
            {
                string[] LikePointString = savedLikePoint.Split('*');
                // Values are assigned by position, matching the order in which mLikePoint.save
                // wrote them.
                for (int i = 0; i < LikePointString.Length; i++)
                    Instance.likePoint[i] = int.Parse(LikePointString[i]);
            }
        }

        Instance.restoreList.Clear();

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_RestoreList))
        {
            string savedStory = SaveDataType.MD5Prefs.mGetString(PlPrf_Data_RestoreList);
            if (savedStory != string.Empty)
            {
                string[] stories = savedStory.Split('*');
                for (int i = 0; i < stories.Length; i++)
                {
                    Debug.Log(stories[i]);
                    // The fields are StoryXml, ChoiceNum, DialogueIdx, Bgm and BgImg, in the order
                    // mRestoreList.save writes them; the second and third are parsed as integers.
                    string[] processed = stories[i].Split('$');
                    DialogueManager.RestoreChoice r = new DialogueManager.RestoreChoice(processed[0],
                        int.Parse(processed[1]), int.Parse(processed[2]), processed[3], processed[4]);
                    Instance.restoreList.Add(r);
                }
            }

        }

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_RoomState))
            Instance.roomState = (MyRoomManager.RoomState)SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_RoomState);
        else
            Instance.roomState = MyRoomManager.RoomState.Normal;

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_EndingState))
            Instance.endingState = (MyRoomManager.EndingState)SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_EndingState);
        else
            Instance.endingState = MyRoomManager.EndingState.Before;


        // These collections each read their own key; boolArray.load clears its flags before
        // reading.
        Instance.IsDateLikeCheck.load();
        Instance.ReadXmlList.load();
        Instance.IsCompleteEvent.load();

        if (SaveDataType.MD5Prefs.mHasKey(PlPrf_Data_IsReview))
            Instance.isReview = SaveDataType.MD5Prefs.mGetInt(PlPrf_Data_IsReview) > 0 ? true : false;
        else
            Instance.isReview = false;

        Instance.IsPropose.load();

        Instance.SharedIDList.load();
        Instance.SpecialEventMark.load();
    }

    /// <summary>
    /// 각 캐릭 아이템 장착 데이터
    /// </summary>
    public class mCharEquipData
    {
        //indexer, 장착된 Item ID를 가져옴
        public string this[int chIdx, ShopManager.ITEMTYPE type]
        {
            // Returns the item ID in the given character's slot for that item type; "0" means the
            // slot is empty.
            get { return Instance.charEquipData[chIdx, (int)type]; }
            // After this setter runs, the stored string for chIdx (and for the partner, if a
            // pairing is broken) matches memory.
            set
            {
                //커플을 적용할경우, 기존의 모든 아이템을 해제시켜버림.
                if (type == ShopManager.ITEMTYPE.couple)
                {
                    // Equipping a couple item first sets every slot of that character to "0", and
                    // the couple slot is then set to the new value at the end.
                    for (int i = 0; i < Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length; ++i)
                    {
                        Instance.charEquipData[chIdx, i] = "0";
                    }
                }

                else
                {
                    //커플은 벗은 상태로 고정
                    Instance.charEquipData[chIdx, 6] = "0";

                    // Changing any slot on character 0 breaks the current pairing: the partner's
                    // column 6 is cleared and saved before NowCoupleBoy is reset to 0. The save
                    // has to come before the reset, because afterwards the partner's index is
                    // lost.
                    if (chIdx == 0)
                    {
                        Instance.charEquipData[Instance.NowCoupleBoy, 6] = "0";
                        saveEquipData(Instance.NowCoupleBoy);

                        Instance.NowCoupleBoy = 0;
                       
                        
                    }

                    else if (chIdx == Instance.NowCoupleBoy)
                    {
                        Instance.charEquipData[0, 6] = "0";
                        saveEquipData(0);

                        Instance.NowCoupleBoy = 0;
                        
                        
                    }
                }
                // The new value is written last, so a couple item survives the clearing loop
                // above.
                Instance.charEquipData[chIdx, (int)type] = value;

                Debug.Log(chIdx + "/" + type + "/" + value);

                // Saves only chIdx's row; any other row changed above was already saved in its own
                // branch.
                saveEquipData(chIdx);
            }
        }

        /// <summary>
        /// Changes memory only. The stored strings remain until saveEquipData or delete runs.
        /// </summary>
        public void clear()
        {
            for (int i = 0; i < EquipableCharCount; i++)
            {
                for (int j = 0, cc = Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length;
                                                            j < cc; j++)
                {
                    Instance.charEquipData[i, j] = "0";
                }
            }
        }

        /// <summary>
        /// Clears memory and also removes all six stored keys, one per character.
        /// </summary>
        public void delete()
        {
            clear();
            for (int i = 0; i < EquipableCharCount; i++)
            {
                SaveDataType.MD5Prefs.mDeleteKey(PlPrf_Data_CharEquipData + i.ToString());
            }
        }

        /// <summary>
        /// Writes one character's row as name_ID segments joined by '*', in enum order. For
        /// example, with three types and only the second equipped with 12, the result is
        /// A_0*B_12*C_0. Empty cells are written as "0" so that every segment has an ID for Init to
        /// read.
        /// </summary>
        private void saveEquipData(int chIdx)
        {
            StringBuilder sb = new StringBuilder();
            string toSave = string.Empty;
            //Hat_002*Dress_001..

            for (int i = 0, c = Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length;
                                                                i < c; i++)
            {

                sb.Append(((ShopManager.ITEMTYPE)i).ToString());
                sb.Append("_");
                if (Instance.charEquipData[chIdx, i] == string.Empty)
                    sb.Append("0");
                else
                    sb.Append(Instance.charEquipData[chIdx, i]);
                // Puts no '*' after the last segment, so Split('*') on load gives exactly one
                // entry per type.
                if (i < c - 1)
                    sb.Append("*");
            }
            toSave = sb.ToString();
            Debug.Log("chidx = " + chIdx + "  " + toSave.ToString());
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_CharEquipData + chIdx.ToString(), toSave);
        }

        /// <summary>
        /// Checks every slot of the character for an exact match of the ID string.
        /// </summary>
        public bool containsItem(int chIdx, string ID)
        {
            for (int i = 0; i < Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length; i++)
            {
                if (Instance.charEquipData[chIdx, i] == ID)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Wraps the private likePoint array. Reads add the shop's heroine charisma, while writes and
    /// saves use the raw values.
    /// </summary>
    public class mLikePoint
    {
        public int this[int idx]
        {
            // With a raw value of 120 and a charisma of 30, this returns 150.
            get { return Instance.likePoint[idx] + Singleton<ShopManager>.Instance.HeroineCharisma; }

        }
        /// <summary>
        /// Adds to the raw value and saves the whole array immediately; the point value may be
        /// negative.
        /// </summary>
        public void addPoint(int idx, int point)
        {
            Instance.likePoint[idx] += point;
            save();
        }

        /// <summary>
        /// Returns the indices whose boosted points have reached their threshold. A raw value of
        /// 120 plus a charisma of 30 at index 1 gives 150, which meets the 150 threshold, so index
        /// 1 is returned.
        /// </summary>
        public int[] getCompltIdxs()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < Instance.likePoint.Length; i++)
            {
                // Uses the indexer, not the raw array, so the charisma bonus counts toward the
                // threshold.
                if (Instance.LikePoint[i] >= EndingConditionP[i])
                    list.Add(i);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Writes every raw value joined by '*', for example 10*0*25*0*5, and Init reads them back
        /// by position.
        /// </summary>
        private void save()
        {
            StringBuilder sb = new StringBuilder();
            int i;
            for (i = 0; i < Instance.likePoint.Length; i++)
            {
                sb.Append(Instance.likePoint[i]);
                if (i < Instance.likePoint.Length - 1)
                    sb.Append("*");
            }
            string toSave = sb.ToString();
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_LikePoint, toSave);
        }

        /// <summary>
        /// Changes memory only; delete also removes the stored key.
        /// </summary>
        public void clear()
        {
            for (int i = 0; i < Instance.likePoint.Length; i++)
            {
                Instance.likePoint[i] = 0;
            }
        }

        public void delete()
        {
            clear();
            SaveDataType.MD5Prefs.mDeleteKey(PlPrf_Data_LikePoint);
        }
    }

    /// <summary>
    /// Wraps the private restore list and rewrites its stored text after every add or remove.
    /// </summary>
    public class mRestoreList
    {
        public void add(DialogueManager.RestoreChoice item)
        {
            Instance.restoreList.Add(item);
            save();
        }

        /// <summary>
        /// Uses List.Remove, so only the first entry the list considers equal is removed, and the
        /// list is saved even when nothing matched.
        /// </summary>
        public void remove(DialogueManager.RestoreChoice item)
        {
            Instance.restoreList.Remove(item);
            save();
        }

        /// <summary>
        /// Matches on StoryXml only; the other fields are ignored.
        /// </summary>
        public bool ContainsStoryXml(string xml)
        {
            for (int i = 0; i < Instance.restoreList.Count; i++)
            {
                if (xml == Instance.restoreList[i].StoryXml)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose StoryXml matches, or null when there is none.
        /// </summary>
        public DialogueManager.RestoreChoice getRestoreChoice(string xml)
        {
            for (int i = 0; i < Instance.restoreList.Count; i++)
            {
                if (xml == Instance.restoreList[i].StoryXml)
                    return Instance.restoreList[i];
            }
            return null;
        }

        public void delete()
        {
            Instance.restoreList.Clear();
            SaveDataType.MD5Prefs.mDeleteKey(PlPrf_Data_RestoreList);
        }

        /// <summary>
        /// Each entry is written as StoryXml$ChoiceNum$DialogueIdx$Bgm$BgImg, and entries are
        /// joined by '*'. An empty list saves an empty string, which Init skips.
        /// </summary>
        private void save()
        {
            StringBuilder sb = new StringBuilder();
            int i;
            for (i = 0; i < Instance.restoreList.Count; i++)
            {
                sb.Append(Instance.restoreList[i].StoryXml);
                sb.Append("$");
                sb.Append(Instance.restoreList[i].ChoiceNum);
                sb.Append("$");
                sb.Append(Instance.restoreList[i].DialogueIdx);
                sb.Append("$");
                sb.Append(Instance.restoreList[i].Bgm);
                sb.Append("$");
                sb.Append(Instance.restoreList[i].BgImg);
                if (i < Instance.restoreList.Count - 1)
                    sb.Append("*");
            }
            string toSave = sb.ToString();
            Debug.Log(toSave);
            SaveDataType.MD5Prefs.mSetString(PlPrf_Data_RestoreList, toSave);
        }
    }
}
