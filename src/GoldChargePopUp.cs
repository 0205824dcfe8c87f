/*
 * Shows a gold pop-up layer with a purchase tab and a free-gold tab. The static page is read once
 * in StartLayer and then reset to 0, so a caller sets page to 1 just before opening to land on the
 * free tab. While enabled, the video counter follows GoldManager.videoUIChange. Gold buttons pass
 * their index to billing, and the free-charge buttons forward to the GoldManager in the scene.
 * Closing plays an animation whose end event removes and destroys the layer.
 */
using UnityEngine;

/// <summary>
/// Gold shop (page 0) and free-gold tab (page 1). page picks the tab shown on opening and goes back
/// to the shop afterwards.
/// </summary>
public class GoldChargePopUp : BCLayer {
    public static int page = 0;
    public GameObject shopPanel;
    public GameObject freePanel;
    public UILabel videoCountLabel;

    /// <summary>
    /// One billing product per gold button, in button order.
    /// </summary>
    static readonly string[] goldSkus = { "gold_1100", "gold_3300", "gold_5500", "gold_11000" };

    void OnEnable()
    {
        setVideoCount();
        GoldManager.videoUIChange += setVideoCount;
    }

    void OnDisable()
    {
        GoldManager.videoUIChange -= setVideoCount;
    }

    void setVideoCount()
    {
        // With VideoCount 2 and vLimit 5 the label reads "2/5".
        videoCountLabel.text = Singleton<DataTable>.Instance.VideoCount + "/" + GoldManager.vLimit;
    }

    public void tabBtnClick(int idx)
    {
        // Any index other than 0 or 1 hides both panels.
        shopPanel.SetActive(idx == 0);
        freePanel.SetActive(idx == 1);
    }

    public void goldBtnClick(int idx)
    {
        // idx must be 0 to 3, matching goldSkus; another index throws.
        Singleton<Day7InappManager>.Instance.InappPurchase(goldSkus[idx]);
        AudioController.Play("e_button");
    }

    GoldManager goldManager
    {
        // Found again on every call, not cached.
        get { return (GoldManager)FindObjectOfType(typeof(GoldManager)); }
    }

    public void FreeCharge1() { goldManager.FreeCharge1(); }
    public void FreeCharge2() { goldManager.FreeCharge2(); }
    public void FreeCharge3() { goldManager.FreeCharge3(); }
    public void FreeCharge4() { goldManager.FreeCharge4(); }

    public void videoBtnClick()
    {
        Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
        AudioController.Play("e_button");
    }

    private void close()
    {
        base.EndLayer();
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        // The tab is applied before page resets, so only this opening uses a page other than 0.
        tabBtnClick(page);
        page = 0;
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        close();
    }
}
