using UnityEngine;

/// <summary>
/// Shows an illustration with its share panel; OnEnd runs once after the close animation.
/// </summary>
public class IllustBtnPopUp : BCLayer {
    public UI2DSprite illust;
    public SNSImageShare share;

    EventDelegate.Callback OnEnd;

    public void setIllustBtnPopUpPopUp(string name, EventDelegate.Callback OnClose)
    {
        setImage(name);
        setShare(name);
        OnEnd = OnClose;
    }

    protected virtual void setImage(string imgName)
    {
        AssetBundle illustBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.illust);

        illust.sprite2D = illustBundle.LoadAsset<Sprite>(imgName + ".png");
        illust.MakePixelPerfect();
    }

    /// <summary>
    /// InitWithImg hides both share buttons; each comes back while its reward for this picture is
    /// not yet taken. A picture without a share row keeps them hidden.
    /// </summary>
    private void setShare(string name)
    {
        share.InitWithImg(name);

        ImageShareTable table = new ImageShareTable();
        foreach (string key in table.getMatchKeys(name))
        {
            if (table.getTable()[key].type == 0)
            {
                share.twitBtn.SetActive(!Singleton<DataTable>.Instance.SharedIDList.ContainsItem(key + ImageShareTable.ShareType.twitter));
                share.faceBookBtn.SetActive(!Singleton<DataTable>.Instance.SharedIDList.ContainsItem(key + ImageShareTable.ShareType.facebook));
                share.tip.SetActive(share.twitBtn.activeSelf || share.faceBookBtn.activeSelf);
            }
        }
    }

    private void close()
    {
        base.EndLayer();
        if (OnEnd != null)
        {
            OnEnd();
        }
        OnEnd = null;
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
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
