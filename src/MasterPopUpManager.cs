/*
 * Opens the game's popups by loading a prefab from Resources, instantiating it as a child of this
 * object and registering it with the current scene's BCScene. Most open methods follow one
 * sequence: load and instantiate, reparent, reset local scale and position, pass the caller's text
 * and callbacks to the popup's own setter, record the popup in nowpop, then hand it to the scene.
 * There are two registration paths. Immediate popups are activated and passed to AddLayer, while
 * queued popups get groupId 1, stay inactive and go to AddWaitLayer. setTopUI and setTitleTxt
 * separately control the shared top bar widgets.
 */
using UnityEngine;

/// <summary>
/// Other code reaches this manager through its Singleton base. Every popup it instantiates is
/// parented to this object's transform, so the popups sit inside this manager's hierarchy.
/// </summary>
public class MasterPopUpManager : Singleton<MasterPopUpManager>
{
    /// <summary>
    /// Top bar widgets switched by setTopUI. FreeCharge is declared here, but setTopUI switches
    /// Share rather than FreeCharge.
    /// </summary>
    public GameObject GoldBar, FreeCharge, backBtn, title,Share;
    public ImageNumber Episode;
    public UILabel titleTxt;

    /// <summary>
    /// Holds the popup most recently opened by any method here. Each open call overwrites it, and
    /// nothing in this class clears it, so it keeps referring to the last popup until the next
    /// open.
    /// </summary>
    public BCLayer nowpop;

    /// <summary>
    /// Sets each top bar element's active state directly from its flag. The second flag drives
    /// Share, so FreeCharge keeps whatever state it already had.
    /// </summary>
    public void setTopUI(bool _GoldBar, bool _FreeCharge, bool _backBtn, bool _title)
    {
        GoldBar.SetActive(_GoldBar);
        Share.SetActive(_FreeCharge);
        backBtn.SetActive(_backBtn);
        title.SetActive(_title);
    }
    

    /// <summary>
    /// Writes the label text and then forces the label's own GameObject active. A title set here
    /// becomes visible even if it was hidden before.
    /// </summary>
    public void setTitleTxt(string name)
    {
        titleTxt.text = name;
        titleTxt.gameObject.SetActive(true);
    }
    public void InsertNamePopUpOpen()
    {
        // Resources.Load<T> returns null when the path is missing or the prefab lacks a T
        // component, and Instantiate then throws. The prefab at this path must therefore carry an
        // InsertNamePopUp component.
        var popup = (InsertNamePopUp)Instantiate(Resources.Load<InsertNamePopUp>("PopUp/InsertNamePopUp"));
        // Assigning transform.parent keeps the popup's world position and scale. The next two
        // lines reset local scale to 1 and local position to the origin, so the popup lines up
        // with this manager; every open method repeats this pair for the same reason.
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        // Immediate path: the popup is activated before it is registered with AddLayer.
        popup.gameObject.SetActive(true);
        nowpop = popup;
        // The scene is looked up again on each call, so the popup joins whichever BCScene is
        // current at the moment of opening.
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }
    public void OkPopUpOpen(string mes, EventDelegate.Callback okDel)
    {
        var popup = (OkPopUpManager)Instantiate(Resources.Load<OkPopUpManager>("PopUp/OkPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        // The message and OK callback are filled in before the popup is activated and registered.
        popup.messagePopUp(mes, okDel);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Confirmation dialog with custom OK and cancel labels. cancelDel may be null, and goldBar is
    /// forwarded to the popup's setter. isWait defaults to false here, unlike the reward, warning
    /// and coupon openers, which default to queuing.
    /// </summary>
    public void OkCancelPopOpen(string mes, string caution, string okText, string cancelText, EventDelegate.Callback okDel,
                                EventDelegate.Callback cancelDel = null, bool goldBar = false, bool isWait = false)
    {
        var popup = (OkCancelPopUp)Instantiate(Resources.Load<OkCancelPopUp>("PopUp/OkCancelPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setChoicePopUP(mes, caution, okText, cancelText, okDel, cancelDel, goldBar);
        // The popup is left inactive on both branches, including the AddLayer branch. The
        // immediate openers, by contrast, activate before AddLayer, and this method never
        // activates the popup itself.
        popup.gameObject.SetActive(false);
        nowpop = popup;
        // When isWait is true, the popup gets groupId 1 and goes through AddWaitLayer. When it is
        // false, the popup goes through AddLayer with no groupId assigned here, so it keeps
        // whatever value the prefab carries.
        if (isWait)
        {
            popup.groupId = 1;
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
        }
        else
        {
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
        }
    }

    /// <summary>
    /// Opens the gold charge popup immediately; the popup receives no setup data.
    /// </summary>
    public void ChargePopOpen()
    {
        var popup = (GoldChargePopUp)Instantiate(Resources.Load<GoldChargePopUp>("PopUp/GoldChargePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Opens the gold event popup immediately; the popup receives no setup data.
    /// </summary>
    public void GoldEventPopUpOpen()
    {
        var popup = (GoldEventPopUp)Instantiate(Resources.Load<GoldEventPopUp>("PopUp/GoldEventPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }


    /// <summary>
    /// Reward popup built from tag, message and the reward amount. Because isWait defaults to true,
    /// callers get the queued path unless they pass false. OnClose goes to the popup and may be
    /// null.
    /// </summary>
    public void RewardGoldPopUpOpen(string tag, string message, int reward, EventDelegate.Callback OnClose = null, bool isWait = true)
    {
        var popup = (RewardGoldPopUp)Instantiate(Resources.Load<RewardGoldPopUp>("PopUp/RewardGoldPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        // Setup runs while the popup is still inactive, before either registration branch.
        popup.setRewardGoldPopUp(tag, message, reward, OnClose);
        popup.gameObject.SetActive(false);
        nowpop = popup;
        if (isWait)
        {
            popup.groupId = 1;
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
        }
        else
        {
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
        }
    }

    /// <summary>
    /// Always queued: groupId 1, left inactive, then AddWaitLayer. ch_idx and like are handed to
    /// the popup's setter as two separate arrays.
    /// </summary>
    public void RewardLikePopUpOpen(int[] ch_idx, int[] like, EventDelegate.Callback OnClose = null)
    {
        var popup = (RewardLikePopUp)Instantiate(Resources.Load<RewardLikePopUp>("PopUp/RewardLikePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setRewardLikePopUp(ch_idx, like, OnClose);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Immediate popup for one character index. OnOk is optional and is forwarded as null when
    /// omitted.
    /// </summary>
    public void RivalCheckPopUpOpen(int ch_idx, EventDelegate.Callback OnOk = null)
    {
        var popup = (RivalCheckPopUp)Instantiate(Resources.Load<RivalCheckPopUp>("PopUp/RivalCheckPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setRivalCheckPopUp(ch_idx, OnOk);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Always queued. The illustration name and the optional close callback are forwarded to the
    /// popup's setter.
    /// </summary>
    public void IllustBtnPopUpOpen(string illustName, EventDelegate.Callback OnClose = null)
    {
        var popup = (IllustBtnPopUp)Instantiate(Resources.Load<IllustBtnPopUp>("PopUp/IllustBtnPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setIllustBtnPopUpPopUp(illustName, OnClose);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Immediate popup that shows the named image and forwards OnEnd to the popup.
    /// </summary>
    public void MinicutPopUpOpen(string imageName, EventDelegate.Callback OnEnd)
    {
        var popup = (MinicutPopUp)Instantiate(Resources.Load<MinicutPopUp>("PopUp/MinicutPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setMinicutPopUp(imageName, OnEnd);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }
    /// <summary>
    /// Same setup as MinicutPopUpOpen, but loads the InsertImagePopUp prefab. That prefab must
    /// carry a MinicutPopUp component, or Resources.Load returns null and Instantiate throws.
    /// </summary>
    public void InsertImagePopUpOpen(string imageName, EventDelegate.Callback OnEnd)
    {
        var popup = (MinicutPopUp)Instantiate(Resources.Load<MinicutPopUp>("PopUp/InsertImagePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setMinicutPopUp(imageName, OnEnd);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }
    /// <summary>
    /// Loads the DateMinicutPopUp prefab with the MinicutPopUp component and setter, but takes the
    /// queued path with groupId 1 and AddWaitLayer.
    /// </summary>
    public void DateMinicutPopUpOpen(string imageName, EventDelegate.Callback OnEnd)
    {
        var popup = (MinicutPopUp)Instantiate(Resources.Load<MinicutPopUp>("PopUp/DateMinicutPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setMinicutPopUp(imageName, OnEnd);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }
    /// <summary>
    /// Queued popup whose setter is named like IllustBtnPopUp's. Here OnEnd may be omitted, unlike
    /// the other minicut openers, where it is required.
    /// </summary>
    public void DateMinicutBtnPopUpOpen(string imageName, EventDelegate.Callback OnEnd = null)
    {
        var popup = (DateMinicutBtnPopUp)Instantiate(Resources.Load<DateMinicutBtnPopUp>("PopUp/DateMinicutBtnPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setIllustBtnPopUpPopUp(imageName, OnEnd);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Immediate popup for a character index. onbuy is passed to the popup's setter.
    /// </summary>
    public void AnswerBuyPopUpOpen(int chIdx, EventDelegate.Callback onbuy)
    {
        var popup = (AnswerBuyPopUp)Instantiate(Resources.Load<AnswerBuyPopUp>("PopUp/AnswerBuyPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setAnswerBuyPopUp(chIdx, onbuy);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Opens the room popup immediately; the popup receives no setup data.
    /// </summary>
    public void HisRoomPopUpOpen()
    {
        var popup = (HisRoomPopUp)Instantiate(Resources.Load<HisRoomPopUp>("PopUp/HisRoomPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Opens the like check popup immediately; the popup receives no setup data.
    /// </summary>
    public void LikeCheckPopUpOpen()
    {
        var popup = (LikeCheckPopUp)Instantiate(Resources.Load<LikeCheckPopUp>("PopUp/LikeCheckPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Always queued. Only the message text is passed to the popup.
    /// </summary>
    public void NoticePopUpOpen(string message)
    {
        var popup = (NoticePopUp)Instantiate(Resources.Load<NoticePopUp>("PopUp/NoticePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setNoticePopUp(message);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }
    /// <summary>
    /// Three ItemBuyPopUp overloads load the same prefab and differ only in what they forward to
    /// setItemBuyPopUp. This one takes an EquipItemManager, both callbacks and a vertical offset
    /// that defaults to 0, with no background dimensions.
    /// </summary>
    public void ItemBuyPopUpOpen(EquipItemManager item, EventDelegate.Callback ok, EventDelegate.Callback cancel, float ItemYPosPix = 0f)
    {
        var popup = (ItemBuyPopUp)Instantiate(Resources.Load<ItemBuyPopUp>("PopUp/ItemBuyPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setItemBuyPopUp(item, ok, cancel, ItemYPosPix);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Same as the overload above, plus customBgW and customBgH, which are forwarded unchanged to
    /// the popup.
    /// </summary>
    public void ItemBuyPopUpOpen(EquipItemManager item, int customBgW, int customBgH, EventDelegate.Callback OkCallback, EventDelegate.Callback cancel, float ItemYPosPix = 0f)
    {
        var popup = (ItemBuyPopUp)Instantiate(Resources.Load<ItemBuyPopUp>("PopUp/ItemBuyPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setItemBuyPopUp(item, customBgW, customBgH, OkCallback, cancel, ItemYPosPix);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Takes shop ItemMetaData instead of an EquipItemManager. It also takes an image type,
    /// UISprite by default, and an atlas that may be null; all of these are forwarded to the popup.
    /// </summary>
    public void ItemBuyPopUpOpen(ItemMetaData itemMeta, int customBgW, int customBgH, EventDelegate.Callback OkCallback, EventDelegate.Callback cancel, float ItemYPosPix = 0f, ImageType type = ImageType.UISprite, UIAtlas atlas = null)
    {
        var popup = (ItemBuyPopUp)Instantiate(Resources.Load<ItemBuyPopUp>("PopUp/ItemBuyPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setItemBuyPopUp(itemMeta, customBgW, customBgH, OkCallback, cancel, ItemYPosPix, type, atlas);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Always queued. The boy index and both optional callbacks go to the popup's setter before it
    /// is registered.
    /// </summary>
    public void SpinOffPopUpOpen(int boyIdx, EventDelegate.Callback OnOk = null, EventDelegate.Callback OnClose = null)
    {
        var popup = (SpinOffPopUp)Instantiate(Resources.Load<SpinOffPopUp>("PopUp/SpinOffPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setSpinOffPopUp(boyIdx, OnOk, OnClose);
        popup.groupId = 1;

        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Same shape as SpinOffPopUpOpen, using the DatePopUp prefab and setter.
    /// </summary>
    public void DatePopUpOpen(int boyIdx, EventDelegate.Callback OnOk = null, EventDelegate.Callback OnClose = null)
    {
        var popup = (DatePopUp)Instantiate(Resources.Load<DatePopUp>("PopUp/DatePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setDatePopUp(boyIdx, OnOk, OnClose);
        popup.groupId = 1;

        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Reuses the OkCancelPopUp component on a different prefab and always passes false for
    /// goldBar. The popup is activated and registered with AddLayer, whereas OkCancelPopOpen leaves
    /// its popup inactive.
    /// </summary>
    public void EndingCheckPopUpOpen(string mes, string caution, string okText, string cancelText, EventDelegate.Callback okDel,
                                EventDelegate.Callback cancelDel = null)
    {
        var popup = (OkCancelPopUp)Instantiate(Resources.Load<OkCancelPopUp>("PopUp/EndingCheckPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setChoicePopUP(mes, caution, okText, cancelText, okDel, cancelDel, false);
        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Immediate popup showing a message for one boy index, with a single OK callback.
    /// </summary>
    public void EndingSelectPopUpOpen(string mes, int bIdx, EventDelegate.Callback OkDel)
    {
        var popup = (EndingSelectPopUp)Instantiate(Resources.Load<EndingSelectPopUp>("PopUp/EndingSelectPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setEndingSelectPopUp(mes, bIdx, OkDel);

        popup.gameObject.SetActive(true);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
    }

    /// <summary>
    /// Always queued. OkDel is optional and is forwarded as null when omitted.
    /// </summary>
    public void ProposePopUpOpen(int bIdx, EventDelegate.Callback OkDel = null)
    {
        var popup = (ProposePopUp)Instantiate(Resources.Load<ProposePopUp>("PopUp/ProposePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setProposePopUp(bIdx, OkDel);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Always queued; the popup receives no setup data.
    /// </summary>
    public void ReviewPopUpOpen()
    {
        var popup = (ReviewPopUp)Instantiate(Resources.Load<ReviewPopUp>("PopUp/ReviewPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }

    /// <summary>
    /// Resolves itemID through the shop manager's item table, then forwards to the metadata
    /// overload. The indices default to -1 and the transforms default to null.
    /// </summary>
    public void LookChangeSharePopUpOpen(string itemID, int leftIdx = -1, int rightIdx = -1, Transform leftCharacter = null, Transform RightCharacter = null)
    {
        ItemMetaData itemInfo = Singleton<ShopManager>.Instance.getShopItemData[itemID];
        LookChangeSharePopUpOpen(itemInfo, leftIdx, rightIdx, leftCharacter, RightCharacter);
    }

    /// <summary>
    /// Forwards the item metadata, both indices and both character transforms to the popup's
    /// setter. It then assigns groupId 1, leaves the popup inactive and records it in nowpop.
    /// </summary>
    public void LookChangeSharePopUpOpen(ItemMetaData itemInfo, int leftIdx = -1, int rightIdx = -1, Transform leftCharacter = null, Transform RightCharacter = null)
    {
        var popup = (LookChangeSharePopUp)Instantiate(Resources.Load<LookChangeSharePopUp>("PopUp/LookChangeSharePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setLookChangeSharePopUp(itemInfo, leftIdx, rightIdx, leftCharacter, RightCharacter);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
    }

    /// <summary>
    /// Warning popup with the same branching as RewardGoldPopUpOpen; it is queued by default
    /// because isWait defaults to true.
    /// </summary>
    public void WarningPopUpOpen(string tag, string message, EventDelegate.Callback OnClose = null, bool isWait = true)
    {
        var popup = (WarningPopUp)Instantiate(Resources.Load<WarningPopUp>("PopUp/WarningPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        // Tag, message and callback are set while the popup is still inactive, before either
        // registration branch.
        popup.setWarningPopUp(tag, message, OnClose);
        popup.gameObject.SetActive(false);
        nowpop = popup;
        if (isWait)
        {
            popup.groupId = 1;
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
        }
        else
        {
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
        }
    }
    /// <summary>
    /// Coupon popup with no setup data. isWait chooses between the queued path and AddLayer, and
    /// the popup stays inactive on both branches.
    /// </summary>
    public void CouponPopUpOpen(bool isWait = true)
    {
        var popup = (CouponPopUp)Instantiate(Resources.Load<CouponPopUp>("PopUp/CouponPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.gameObject.SetActive(false);
        nowpop = popup;
        if (isWait)
        {
            popup.groupId = 1;
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
        }
        else
        {
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
        }
    }
    /// <summary>
    /// Coupon reward popup built from an image name, tag and message. The isWait branching matches
    /// the other reward openers.
    /// </summary>
    public void RewardCouponPopUpOpen(string imgName, string tag, string message, EventDelegate.Callback OnClose = null, bool isWait = true)
    {
        var popup = (RewardCouponPopUp)Instantiate(Resources.Load<RewardCouponPopUp>("PopUp/RewardCouponPopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.setRewardCouponPopUp(imgName, tag, message, 0,OnClose);
        popup.gameObject.SetActive(false);
        nowpop = popup;
        if (isWait)
        {
            popup.groupId = 1;
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
        }
        else
        {
            BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popup);
        }
    }


    /// <summary>
    /// Always queued; the popup receives no setup data.
    /// </summary>
    public void PackagePopUpOpen()
    {
        var popup = (PackagePopUp)Instantiate(Resources.Load<PackagePopUp>("PopUp/PackagePopUp"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }
    /// <summary>
    /// Same as PackagePopUpOpen but loads the PackagePopUp2 prefab, which must also carry a
    /// PackagePopUp component for the load and cast to succeed.
    /// </summary>
    public void PackagePopUpOpen2()
    {
        var popup = (PackagePopUp)Instantiate(Resources.Load<PackagePopUp>("PopUp/PackagePopUp2"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }
    /// <summary>
    /// Always queued. The SpecialEventPopUp_1 prefab is loaded and cast to the component of the
    /// same name.
    /// </summary>
    public void SpecialEventPopUpOpen()
    {
        var popup = (SpecialEventPopUp_1)Instantiate(Resources.Load<SpecialEventPopUp_1>("PopUp/SpecialEventPopUp_1"));
        popup.transform.parent = transform;
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.groupId = 1;
        popup.gameObject.SetActive(false);
        nowpop = popup;
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popup);
    }
}
