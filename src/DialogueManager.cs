/*
 * Plays a story read from an XML file as a list of DialogueInfo rows, one row per tap. Awake loads
 * the rows and looks up a saved choice for this story. Start then either replays that saved choice
 * or shows the first row. Each nextDialogue call moves dIdx forward, applies background, music and
 * sound changes, runs up to two DIRECT effects and fills the name and text box. Choice rows block
 * advancing until the player picks, and the pick is recorded in DataTable.Instance.RestoreList.
 * When the rows run out, queued stories load in turn, and after the last one the static
 * OnEndDialogue handlers run once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Effect names held as text in each row's Direct1 and Direct2 columns. A value of "0" parses
    /// to none, because Enum.Parse accepts the numeric string "0" as the value of none.
    /// </summary>
    public enum DIRECT
    {
        none,
        choice,
        answer,
        date_choice,
        minicut,
        dateCut,
        illustOn,
        illustOff,
        illustBtn,
        InsertImage,

        ClassDoorOpen,

        elevator,

        ph_alarm,
        ph_talk,
        ph_end,

        ch_appear,
        ch_move,
        fade,

        photo,

        quiet,

        pow,

        doubleBG,
        doubleBGEnd,

        Scar,

        Shake,
    }

    public StoryObject obj;
    public StoryManager StoryScene;
    /// <summary>
    /// Path of the loaded story. It is saved into restore entries and marked as read when the story
    /// ends.
    /// </summary>
    string nowStoryXmlPath = string.Empty;

    List<DialogueInfo> Dialogue = new List<DialogueInfo>();
    /// <summary>
    /// Starts at -1 so the first nextDialogue call lands on row 0. It may equal Dialogue.Count,
    /// which IsEndDialogue treats as finished.
    /// </summary>
    int dIdx = -1;

    /// <summary>
    /// Saved choice point for the current story, taken from RestoreList in Awake or from the latest
    /// pick; null when there is none.
    /// </summary>
    RestoreChoice restoreInfo;

    /// <summary>
    /// Snapshot needed to reopen a story at a choice: story path, chosen option, index of the
    /// choice row, and the music and background active then. The values -1 and empty mark an unset
    /// entry.
    /// </summary>
    public class RestoreChoice
    {
        public string StoryXml = string.Empty;
        public int ChoiceNum = -1;
        public int DialogueIdx = -1;
        public string Bgm = string.Empty;
        public string BgImg = string.Empty;

        public RestoreChoice()
        {
            StoryXml = string.Empty;
            ChoiceNum = -1;
            DialogueIdx = -1;
            Bgm = string.Empty;
            BgImg = string.Empty;
        }

        public RestoreChoice(string _StoryXml, int _ChoiceNum, int _DialogueIdx, string _Bgm, string _BgImg)
        {
            StoryXml = _StoryXml;
            ChoiceNum = _ChoiceNum;
            DialogueIdx = _DialogueIdx;
            Bgm = _Bgm;
            BgImg = _BgImg;
        }
    }

    /// <summary>
    /// Last music and background that were not "0", so a restore entry and the skip button can
    /// rebuild the scene without replaying rows.
    /// </summary>
    string nowBgm = string.Empty;
    string nowBgImg = string.Empty;

    /// <summary>
    /// Story paths to play after the current one, in order; EndDialogue takes them one at a time.
    /// </summary>
    Queue<string> nextStory = new Queue<string>();

    /// <summary>
    /// One row as read by XmlParser. String columns default to "0", which the code reads as no
    /// value. Ment_Detail holds like points on a choice row and date story file names on a
    /// date_choice row. A Ch_Id of 0 means no character.
    /// </summary>
    public class DialogueInfo
    {
        public string BGM = "0";
        public string BGImg = "0";
        public string Direct1 = "0";
        public string Direct2 = "0";
        public string Dir_Detail_1 = "0";
        public string Dir_Detail_2 = "0";
        public string SoundFx = "0";
        public string Name = "0";
        public string Ment1 = "0";
        public string Ment2 = "0";
        public string Ment3 = "0";

        public string Ment_Detail_1 = "0";
        public string Ment_Detail_2 = "0";
        public string Ment_Detail_3 = "0";

        public int Ch_Id;
        public int Ch_Position;
        public int Face1;
        public int Face2;
        public int Face3;
    }

    /// <summary>
    /// Advances one row and does nothing while dialogueLock is set. The order matters: background
    /// and music come first, then both effects, then the text box, then OnEndStep. That way an
    /// effect deferred into OnEndStep sees the character that setDialogueBox has just loaded.
    /// </summary>
    public void nextDialogue()
    {
        if (!dialogueLock)
        {
            // A pow effect lasts only until the next row.
            if (obj.Pow.activeSelf)
                obj.Pow.SetActive(false);

            dIdx++;
            if (IsEndDialogue)
            {
                EndDialogue();
                return;
            }

            if (Dialogue[dIdx].BGImg != "0")
            {
                nowBgImg = Dialogue[dIdx].BGImg;
                BgChange(Dialogue[dIdx].BGImg);
            }

            if (Dialogue[dIdx].BGM != "0")
            {
                nowBgm = Dialogue[dIdx].BGM;
                
                // Music restarts only when the requested id differs from the one playing, so a row
                // that repeats the current BGM keeps it running.
                if(AudioController.GetCurrentMusic() != null)
                {
                    if (AudioController.GetCurrentMusic().audioID != Dialogue[dIdx].BGM)
                        AudioController.PlayMusic(nowBgm);
                }
                else
                    AudioController.PlayMusic(nowBgm);

                Debug.Log("BGM : " + Dialogue[dIdx].BGM);
            }

            if (Dialogue[dIdx].SoundFx != "0")
            {
                AudioController.Play(Dialogue[dIdx].SoundFx);
                Debug.Log("SoundFx : " + Dialogue[dIdx].SoundFx);
            }

            var direct_1 = DIRECT.none;
            var direct_2 = DIRECT.none;

            // An unknown name is logged and leaves the effect as none, so a bad value skips only
            // that effect.
            if (System.Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct1) || Dialogue[dIdx].Direct1 == "0")
                direct_1 = (DIRECT)System.Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct1);
            else
                Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct1 : " + Dialogue[dIdx].Direct1);

            if (System.Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct2) || Dialogue[dIdx].Direct2 == "0")
                direct_2 = (DIRECT)System.Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct2);
            else
                Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct2 : " + Dialogue[dIdx].Direct2);

            DirectFx(direct_1, Dialogue[dIdx].Dir_Detail_1);
            DirectFx(direct_2, Dialogue[dIdx].Dir_Detail_2);

            // Choice, answer and phone rows put their text elsewhere, so the normal box is filled
            // only when neither effect is one of these.
            bool isSetDialogueBox = direct_1 != DIRECT.ph_talk && direct_1 != DIRECT.choice && direct_1 != DIRECT.date_choice && direct_1 != DIRECT.answer
                                 && direct_2 != DIRECT.ph_talk && direct_2 != DIRECT.choice && direct_2 != DIRECT.date_choice && direct_2 != DIRECT.answer;

            if (isSetDialogueBox)
                setDialogueBox(Dialogue[dIdx].Name, Dialogue[dIdx].Ment1, Dialogue[dIdx].Face1, Dialogue[dIdx].Ch_Id, Dialogue[dIdx].Ch_Position);

            // One-shot slot: it is cleared after it runs, and a second assignment on the same row
            // replaces the first.
            if (OnEndStep != null)
            {
                OnEndStep();
                OnEndStep = null;
            }
        }
    }

    EventDelegate.Callback OnEndStep;

    AssetBundle bundleBg;
    bool isProcess = false;

    /// <summary>
    /// Carries out one effect for the current row; dirDetail is the matching Dir_Detail column.
    /// Some effects hand nextDialogue to a popup as its callback, so the next row waits for that
    /// popup rather than a tap.
    /// </summary>
    void DirectFx(DIRECT fx, string dirDetail)
    {
        switch (fx)
        {
            case DIRECT.none:
                break;
            case DIRECT.choice:
                dialogueLock = true;

                // maxNum holds the index of the entry with the most points; the first one wins a tie.
                // Example: points 5,10,3 give index 1.
                int maxNum = 0;
                // int.Parse throws on text that is not a number, so a choice row needs numeric
                // points in all three Ment_Detail columns.
                int[] lPoints = { int.Parse(Dialogue[dIdx].Ment_Detail_1),
                                int.Parse(Dialogue[dIdx].Ment_Detail_2),
                                int.Parse(Dialogue[dIdx].Ment_Detail_3)};

                for (int hap = 0; hap < lPoints.Length; hap++)
                {
                    if (lPoints[hap] > lPoints[maxNum])
                        maxNum = hap;
                }

                // The next row's Ch_Id names the character the choice concerns, so a choice row
                // must not be the last row.
                int chId = Dialogue[dIdx + 1].Ch_Id;
                obj.choice.setChoice3(Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2, Dialogue[dIdx].Ment3, maxNum, chId);
                obj.choice.del = ChoiceNormal;
                obj.choice.gameObject.SetActive(true);
                break;
            case DIRECT.answer:
                // Shows the option stored in restoreInfo, so a choice must have been recorded or
                // loaded before an answer row.
                AnswerNormal(restoreInfo.ChoiceNum);
                break;
            case DIRECT.date_choice:
                dialogueLock = true;

                Dictionary<int, string> itemList = ShopManager.Instance.costChoiceID;
                // dirDetail is a key into ShopManager's cost table. Its item id decides whether
                // the option is free because it was already bought.
                int costIdx = int.Parse(dirDetail);

                if (DataTable.Instance.ItemBuyList.ContainsItem(itemList[costIdx]))
                    dateCost = 0;
                else
                {
                    dateCost = int.Parse(ShopManager.Instance.getShopItemData[itemList[costIdx]].price);
                    // Set only in the unbought case, since only then can OnChoiceDate charge for
                    // the item.
                    dateItemID = itemList[costIdx];
                }

                obj.choice.setChoice2(Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2, dateCost);
                obj.choice.del = OnChoiceDate;
                obj.choice.gameObject.SetActive(true);
                break;
            case DIRECT.minicut:
                MasterPopUpManager.Instance.MinicutPopUpOpen(dirDetail, nextDialogue);
                break;
            case DIRECT.dateCut:
                baseManager.ActiveBanner(false);

                // The banner is hidden while the cut shows and comes back in the callback, after
                // the next row is shown.
                MasterPopUpManager.Instance.DateMinicutPopUpOpen(dirDetail, () =>
                {
                    nextDialogue();
                    baseManager.ActiveBanner(true);
                });
                break;
            case DIRECT.illustOn:
                baseManager.ActiveBanner(false);
                // The touch callback restores the back button, panel and banner but leaves the
                // illustration up; an illustOff row hides it.
                obj.illust.setIllustPopUp(dirDetail, () =>
                 {
                     MasterPopUpManager.Instance.backBtn.SetActive(true);
                     obj.DialoguePanel.SetActive(true);

                     baseManager.ActiveBanner(true);
                 });

                MasterPopUpManager.Instance.backBtn.SetActive(false);
                obj.DialoguePanel.SetActive(false);
                obj.illust.gameObject.SetActive(true);
                break;
            case DIRECT.illustOff:
                obj.illust.gameObject.SetActive(false);
                break;
            case DIRECT.InsertImage:
                MasterPopUpManager.Instance.InsertImagePopUpOpen(dirDetail, nextDialogue);
                break;
            case DIRECT.ClassDoorOpen:
                // The character is hidden for 0.1 seconds at the start of the door animation, then
                // delayExcute turns it back on.
                obj.Character.gameObject.SetActive(false);
                obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("ClassDoorOpen");
                delayExcute(() => { obj.Character.gameObject.SetActive(true); }, 0.1f);
                break;
            case DIRECT.elevator:
                if(dirDetail == "open")
                {
                    obj.Character.gameObject.SetActive(false);
                    obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("ElevatorOpen");
                    delayExcute(() => { obj.Character.gameObject.SetActive(true); }, 0.1f);
                }
                else if(dirDetail == "close")
                {
                    obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("ElevatorClose");
                }
                else
                    Debug.LogError("DirectFx DIRECT.elevator error dirDetail : " + dirDetail);
                break;
            case DIRECT.ph_alarm:
                if (dirDetail == "receive")
                    obj.ph_Alarm.AlarmOn("메시지가 도착했습니다.");
                else if (dirDetail == "send")
                    obj.ph_Alarm.AlarmOn("메시지를 보내세요.");
                else
                    Debug.LogError("DirectFx DIRECT.ph_alarm : detail error" + dirDetail);
                break;
            case DIRECT.ph_talk:
                // Tokens fullName and userName are replaced before sending. The detail "me" sends
                // the line alone, while any other detail sends it with the speaker's name and
                // Ch_Id.
                if (dirDetail == "me")
                    obj.phone.addMessage(Dialogue[dIdx].Ment1.Replace("fullName",DataTable.Instance.fullName).Replace("userName",DataTable.Instance.UserName));
                else
                    obj.phone.addMessage(Dialogue[dIdx].Name.Replace("fullName", DataTable.Instance.fullName).Replace("userName", DataTable.Instance.UserName),
                        Dialogue[dIdx].Ment1.Replace("fullName", DataTable.Instance.fullName).Replace("userName", DataTable.Instance.UserName), Dialogue[dIdx].Ch_Id);
                // Clears the normal box, which nextDialogue leaves alone on ph_talk rows.
                setDialogueBox("","");
                break;
            case DIRECT.ph_end:
                obj.phone.gameObject.SetActive(false);
                break;
            case DIRECT.ch_appear:
                obj.Character.CharacterAppearAni(Dialogue[dIdx].Ch_Position);
                break;
            case DIRECT.ch_move:
                obj.Character.CharacterMoveAni(Dialogue[dIdx].Ch_Position);
                break;
            case DIRECT.fade:
                if (dirDetail == "in")
                {
                    Debug.Log("fadeIn");
                    baseManager.FadeIn();
                }
                else if (dirDetail == "out")
                {
                    Debug.Log("fadeOut");
                    baseManager.FadeOut();
                }
                else if (dirDetail == "outin")
                {
                    GameObject.FindObjectOfType<baseManager>().FadeInOut();
                }
                else
                    Debug.LogError("DirectFx DIRECT.fade : detail error" + dirDetail);
                break;
            case DIRECT.photo:
                obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("Photo");
                break;
            case DIRECT.quiet:
                Debug.Log("quiet Animation");
                break;
            case DIRECT.pow:
                obj.Pow.SetActive(true);
                Debug.Log("pow Animation");
                break;
            case DIRECT.doubleBG:
                // The second background comes from the same bg bundle, named by dirDetail plus
                // .png.
                obj.bg2.sprite2D = bundleBg.LoadAsset<Sprite>(dirDetail + ".png");
                obj.bg.PlayInFixedTime("DoubleBg");
                break;
            case DIRECT.doubleBGEnd:
                obj.bg.PlayInFixedTime("DoubleBgEnd");
                break;
            case DIRECT.Scar:
                // Deferred to OnEndStep so it runs after setDialogueBox has loaded or removed the
                // row's character. A detail of "band" gives 1; anything else gives 0.
                OnEndStep = () =>
                {
                    if (dirDetail == "band")
                        obj.Character.ScarOnCharacter(1);
                                            
                    else
                        obj.Character.ScarOnCharacter(0);

                };
                break;
            case DIRECT.Shake:
                obj.camera.shake = 0.3f;
                obj.camera.enabled = true;
                break;
        }
    }

    /// <summary>
    /// An empty name hides the name tag.
    /// </summary>
    void setDialogueBox(string name, string ment)
    {
        if (name == string.Empty)
            obj.nameTag.SetActive(false);
        else
        {
            obj.nameTagLabel.text = name;
            obj.nameTag.SetActive(true);
        }

        obj.mentBoxLabel.text = ment;
    }

    /// <summary>
    /// Turns raw columns into shown text. "0" becomes empty, a name that is exactly fullName
    /// becomes the player's full name, and fullName and userName tokens in the text are replaced.
    /// </summary>
    void setDialogueBox(string _name, string _ment, int _face, int _chIdx, int _pos)
    {
        string name = _name == "0" ? string.Empty : _name;
        if (name == "fullName")
            name = DataTable.Instance.fullName;

        string ment = _ment == "0" ? string.Empty : _ment.Replace("fullName", DataTable.Instance.fullName).Replace("userName", DataTable.Instance.UserName);
        setDialogueBox(name, ment);

        // A character is drawn only when Ch_Id is above 0, no phone or StoryScene layer is open,
        // and chPrefabName has an entry for it. For example, Ch_Id 2 uses chPrefabName[1].
        // Otherwise every character is removed.
        if (_chIdx != 0 && !isCharacterLoadException && DataTable.chPrefabName[_chIdx - 1] != string.Empty)
        {
            obj.Character.loadCharacter(_chIdx, _pos);
            obj.Character.setCharacterFace(_face);
        }
        else
            obj.Character.deleteAllCharacter();
    }

    void BgChange(string imgName)
    {
        // Uses the bg bundle opened in Awake.
        obj.bg1.sprite2D = bundleBg.LoadAsset<Sprite>(imgName + ".png");

        obj.DialoguePanel.GetComponent<Animator>().PlayInFixedTime("BgChange");
    }

    /// <summary>
    /// Applies a pick to the current row, which must still be the choice row. It awards no points,
    /// so restoreStory can replay a saved pick without counting likes twice. It always clears
    /// dialogueLock.
    /// </summary>
    public void UserChoice(int idx)
    {
        List<string> directList = new List<string>();
        directList.Add(Dialogue[dIdx].Direct1);
        directList.Add(Dialogue[dIdx].Direct2);

        // Direct1 and Direct2 hold text, so they are compared with the enum names.
        if (directList.Contains(DIRECT.choice.ToString()))
        {
            var bodys = new string[] { Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2, Dialogue[dIdx].Ment3 };
            var faces = new int[] { Dialogue[dIdx].Face1, Dialogue[dIdx].Face2, Dialogue[dIdx].Face3 };

            obj.choice.CloseChoice();
            setDialogueBox(Dialogue[dIdx].Name, bodys[idx], faces[idx], Dialogue[dIdx].Ch_Id, Dialogue[dIdx].Ch_Position);
        }
        else if (directList.Contains(DIRECT.date_choice.ToString()))
            ChoiceDate(idx);
        else
            Debug.LogError("DialogueManager UserChoice error. Not choice : " + directList);

        dialogueLock = false;
    }

    /// <summary>
    /// Callback for a three-option choice. It adds the picked option's points to the character in
    /// the next row: Ch_Id 3 with points "10" adds 10 to LikePoint entry 1. The pick is recorded
    /// before UserChoice runs.
    /// </summary>
    public void ChoiceNormal(int idx)
    {
        string[] bodys = { Dialogue[dIdx].Ment_Detail_1, Dialogue[dIdx].Ment_Detail_2, Dialogue[dIdx].Ment_Detail_3 };

        int targetIdx = Dialogue[dIdx + 1].Ch_Id -2;
        Debug.Log("likeUp TargetIdx : " + targetIdx + " like: " + bodys[idx]);
        DataTable.Instance.LikePoint.addPoint(targetIdx, int.Parse(bodys[idx]));

        setRestoreStory(idx);
        UserChoice(idx);
    }

    public void AnswerNormal(int idx)
    {
        // idx selects among Ment1-3 and Face1-3, so it must be 0, 1 or 2.
        var bodys = new string[] { Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2, Dialogue[dIdx].Ment3 };
        var faces = new int[] { Dialogue[dIdx].Face1, Dialogue[dIdx].Face2, Dialogue[dIdx].Face3 };

        setDialogueBox(Dialogue[dIdx].Name, bodys[idx], faces[idx], Dialogue[dIdx].Ch_Id, Dialogue[dIdx].Ch_Position);
    }

    /// <summary>
    /// Price of the paid date option on the current date_choice row, or 0 if it was already bought.
    /// </summary>
    int dateCost = 0;
    string dateItemID = string.Empty;

    /// <summary>
    /// Only option 0 can cost gold. With a price, ChoiceDate waits for confirmation and for
    /// GoldManager.loseGold to run its callback, which records the purchase first. Cancelling
    /// passes null, so nothing here runs.
    /// </summary>
    public void OnChoiceDate(int idx)
    {
        if (idx == 0 && dateCost > 0)
        {
            MasterPopUpManager.Instance.OkCancelPopOpen("이 선택지를 구매하시겠습니까?", string.Empty, "구매", "취소", () =>
            {
                GoldManager.loseGold(dateCost, () =>
                {
                    DataTable.Instance.ItemBuyList.addItem(dateItemID);
                    ChoiceDate(idx);

                    Day7OfferwallAds.Instance.SendRetention(ShopManager.Instance.getShopItemData[dateItemID].name);
                });
            }, null, true, false);
        }
        else
            ChoiceDate(idx);
    }

    /// <summary>
    /// Finishes a date choice. It records the pick and queues the date story named in Ment_Detail_1
    /// or Ment_Detail_2 under StoryScene/xml/Date/. It then unlocks and shows the next row, so the
    /// queued story starts only after the current story runs out.
    /// </summary>
    void ChoiceDate(int idx)
    {
        setRestoreStory(idx);

        string[] bodys = { Dialogue[dIdx].Ment1, Dialogue[dIdx].Ment2 };
        string[] names = { Dialogue[dIdx].Ment_Detail_1, Dialogue[dIdx].Ment_Detail_2 };

        if (idx == 0)
        {
            // Option 0 targets the character id in Dir_Detail_1: "3" gives targetIdx 1, and the
            // reward popup shows id 3. The 10 like points are granted only once, tracked in
            // IsDateLikeCheck[2, targetIdx].
            int targetIdx = int.Parse(Dialogue[dIdx].Dir_Detail_1) - 2;

            if (!DataTable.Instance.IsDateLikeCheck[2, targetIdx])
            {
                int[] targetIdxs = { targetIdx + 2 };
                int[] likes = { 10 };

                DataTable.Instance.LikePoint.addPoint(targetIdx, likes[0]);
                DataTable.Instance.IsDateLikeCheck[2, targetIdx] = true;

                MasterPopUpManager.Instance.RewardLikePopUpOpen(targetIdxs, likes, null);
            }

            RecordManager.RecordData rData = new RecordManager.RecordData();

            // Added to the static end event, so the album unlock and minicut popup wait until the
            // last queued story ends.
            OnEndDialogue += () =>
            {
                DataTable.Instance.AlbumUnLock[targetIdx, 0] = true;
                MasterPopUpManager.Instance.DateMinicutBtnPopUpOpen(rData.Dt_MinicutList[targetIdx], null);
            };
        }

        obj.choice.CloseChoice();

        var fpath = "StoryScene/xml/Date/" + names[idx];
        nextStory.Enqueue(fpath);

        dialogueLock = false;

        nextDialogue();
    }

    /// <summary>
    /// Keeps one restore entry for this manager: the previous one is removed before the new
    /// snapshot is added and stored in restoreInfo.
    /// </summary>
    void setRestoreStory(int choice)
    {
        if (restoreInfo != null)
            DataTable.Instance.RestoreList.remove(restoreInfo);

        DataTable.Instance.RestoreList.add(restoreInfo = new RestoreChoice(nowStoryXmlPath, choice, dIdx, nowBgm, nowBgImg));
    }

    /// <summary>
    /// Rebuilds the scene at a saved choice row without replaying earlier rows. Music, background
    /// and dIdx come from the snapshot, then UserChoice reapplies the pick.
    /// </summary>
    void restoreStory(RestoreChoice restore)
    {
        nowBgm = restore.Bgm;
        nowBgImg = restore.BgImg;
        dIdx = restore.DialogueIdx;

        AudioController.PlayMusic(nowBgm);
        Debug.Log("[lego} bgm : " + nowBgm);

        BgChange(nowBgImg);
        UserChoice(restore.ChoiceNum);
    }

    /// <summary>
    /// Runs before Start, so the rows, the bg bundle and any saved choice are ready before the
    /// first row.
    /// </summary>
    void Awake()
    {
        bundleBg = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.bg);

        nowStoryXmlPath = DataTable.StoryXmlPath;
        loadStory(nowStoryXmlPath);

        if (DataTable.Instance.RestoreList.ContainsStoryXml(nowStoryXmlPath))
            restoreInfo = DataTable.Instance.RestoreList.getRestoreChoice(nowStoryXmlPath);
    }

    void Start()
    {
        if (restoreInfo != null)
            restoreStory(restoreInfo);
        else
            nextDialogue();
    }

    /// <summary>
    /// onEndDialogue and ignorePopUpCheck are static and outlive this object, so they are reset
    /// here; otherwise they would carry into the next scene.
    /// </summary>
    void OnDisable()
    {
        baseManager.fadeDuration = 0.5f;

        if (onEndDialogue != null)
            onEndDialogue = null;

        ignorePopUpCheck = false;
    }

    /// <summary>
    /// True once dIdx passes the last row; an empty story ends on the first nextDialogue.
    /// </summary>
    public bool IsEndDialogue { get { return dIdx >= Dialogue.Count; } }

    bool isCharacterLoadException { get { return obj.phone.gameObject.activeSelf || StoryScene.GetLayerCount() > 0; } }

    /// <summary>
    /// The next nextDialogue call then shows row 0.
    /// </summary>
    public void resetDIdx() { dIdx = -1; }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static EventDelegate.Callback onEndDialogue;
    /// <summary>
    /// Static, so handlers persist until EndDialogue runs and clears them, or OnDisable or
    /// ClearOnEndDialogue drops them. Each loop retries the compare-exchange if another thread
    /// changed the field between the read and the write.
    /// </summary>
    public static event EventDelegate.Callback OnEndDialogue
    {
        add
        {
            EventDelegate.Callback callback2;
            EventDelegate.Callback callback = onEndDialogue;
            do
            {
                callback2 = callback;
                callback = System.Threading.Interlocked.CompareExchange<EventDelegate.Callback>(ref onEndDialogue, (EventDelegate.Callback)System.Delegate.Combine(callback2, value), callback);
            }
            while (!object.ReferenceEquals(callback, callback2));
        }
        remove
        {
            EventDelegate.Callback callback2;
            EventDelegate.Callback callback = onEndDialogue;
            do
            {
                callback2 = callback;
                callback = System.Threading.Interlocked.CompareExchange<EventDelegate.Callback>(ref onEndDialogue, (EventDelegate.Callback)System.Delegate.Remove(callback2, value), callback);
            }
            while (!object.ReferenceEquals(callback, callback2));
        }
    }
    /// <summary>
    /// While set, nextDialogue ignores calls; UserChoice or ChoiceDate clears it.
    /// </summary>
    bool dialogueLock = false;

    public void ClearOnEndDialogue()
    {
        if (onEndDialogue != null)
            onEndDialogue = null;
    }

    /// <summary>
    /// Leaves dIdx unchanged, so callers reset it. The skip button shows only for stories already
    /// in ReadXmlList.
    /// </summary>
    public void loadStory(string xmlPath)
    {
        nowStoryXmlPath = xmlPath;

        obj.SkipBtn.SetActive(DataTable.Instance.ReadXmlList.ContainsItem(xmlPath));

        Dialogue = XmlParser.Read<DialogueManager.DialogueInfo>(xmlPath, false, false, false);
    }

    public void EnqueueStorys(string[] xmlPaths)
    {
        for (int i = 0; i < xmlPaths.Length; i++)
            nextStory.Enqueue(xmlPaths[i]);
    }

    /// <summary>
    /// Marks the story as read, then either starts the next queued story at row 0 or closes the
    /// dialogue. Closing drops the restore entry, runs the end handlers once, and calls popUpCheck
    /// unless ignorePopUpCheck is set.
    /// </summary>
    public void EndDialogue()
    {
        DataTable.Instance.ReadXmlList.addItem(nowStoryXmlPath);

        if (nextStory.Count > 0)
        {
            Debug.Log("NextStory");
            loadStory(nextStory.Dequeue());
            resetDIdx();
            nextDialogue();
        }
        else
        {
            obj.DialoguePanel.SetActive(false);
            obj.Character.deleteAllCharacter();

            if (restoreInfo != null)
            {
                DataTable.Instance.RestoreList.remove(restoreInfo);
                restoreInfo = null;
            }

            if (onEndDialogue != null)
            {
                onEndDialogue.Invoke();
                onEndDialogue = null;
            }

            if (!ignorePopUpCheck)
                StoryScene.popUpCheck();
        }
    }

    public static bool ignorePopUpCheck = false;

    /// <summary>
    /// Jumps to the next choice row, or to the end, without running skipped effects. It keeps the
    /// last background and music seen, applies them, steps back two rows and calls nextDialogue
    /// twice.
    /// </summary>
    public void SkipBtnClick()
    {
        AudioController.Play("e_button");

        obj.phone.gameObject.SetActive(false);

        var bg = nowBgImg;
        var bgm = nowBgm;

        dIdx++;
        for (; !IsEndDialogue; dIdx++)
        {
            if (Dialogue[dIdx].BGImg != "0")
                bg = Dialogue[dIdx].BGImg;

            if (Dialogue[dIdx].BGM != "0")
                bgm = Dialogue[dIdx].BGM;

            var direct_1 = DIRECT.none;
            var direct_2 = DIRECT.none;

            if (System.Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct1) || Dialogue[dIdx].Direct1 == "0")
                direct_1 = (DIRECT)System.Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct1);
            else
                Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct1 : " + Dialogue[dIdx].Direct1);

            if (System.Enum.IsDefined(typeof(DIRECT), Dialogue[dIdx].Direct2) || Dialogue[dIdx].Direct2 == "0")
                direct_2 = (DIRECT)System.Enum.Parse(typeof(DIRECT), Dialogue[dIdx].Direct2);
            else
                Debug.LogError("[lego]nextDialogue DIRECT error. dIdx : " + dIdx + "/Direct2 : " + Dialogue[dIdx].Direct2);

            if (direct_1 == DIRECT.choice || direct_1 == DIRECT.date_choice || direct_2 == DIRECT.choice || direct_2 == DIRECT.date_choice)
            {
                nowBgImg = bg;
                BgChange(nowBgImg);

                nowBgm = bgm;
                AudioController.PlayMusic(nowBgm);

                // Example: a choice at row 10 sets dIdx to 8, and the two calls show row 9 and
                // then row 10, which opens the choice. Row 9's effects, other than doubleBG, are
                // cleared in the loaded rows so they do not replay.
                dIdx -= 2;
                if (Dialogue[dIdx + 1].Direct1 != DIRECT.doubleBG.ToString())
                    Dialogue[dIdx + 1].Direct1 = "0";

                if (Dialogue[dIdx + 1].Direct2 != DIRECT.doubleBG.ToString())
                    Dialogue[dIdx + 1].Direct2 = "0";

                nextDialogue();
                nextDialogue();

                return;
            }
        }

        nowBgImg = bg;
        BgChange(nowBgImg);

        nowBgm = bgm;
        AudioController.PlayMusic(nowBgm);

        // With no choice ahead, dIdx equals Dialogue.Count, so this lands on the second-to-last
        // row. The first call shows the last row with its effects cleared, and the second ends the
        // story.
        dIdx -= 2;
        Dialogue[dIdx + 1].Direct1 = Dialogue[dIdx + 1].Direct2 = "0";
        nextDialogue();
        nextDialogue();
    }

    /// <summary>
    /// Runs del after time seconds through a coroutine on this component.
    /// </summary>
    void delayExcute(EventDelegate.Callback del, float time)
    {
        StartCoroutine(delayRoutine(del, time));
    }

    IEnumerator delayRoutine(EventDelegate.Callback del, float time)
    {
        yield return new WaitForSeconds(time);

        del();
    }
}
