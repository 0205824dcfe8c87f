/*
 * Shows a confirmation pop-up as a scene layer that closes through an animation. Setup fills the
 * message and the boy's picture and stores the OK callback. OK and cancel both play the close
 * animation, and its end event calls close. That removes the layer, runs the callback only if OK
 * was pressed, and destroys the pop-up.
 */
using UnityEngine;

/// <summary>
/// Confirms the chosen ending. bIdx 0 to 4 shows that boy; the normal ending (5) shows no one.
/// OkDel runs after the close animation.
/// </summary>
public class EndingSelectPopUp : BCLayer {
    public UILabel message;
    public UI2DSprite character;

    EventDelegate.Callback OnOk;
    EventDelegate.Callback OnClose;

    public void setEndingSelectPopUp(string mes, int bIdx, EventDelegate.Callback OkDel)
    {
        message.text = mes;
        // Any bIdx from EndingConditionP.Length up hides the picture; bIdx 2 loads "b_p16_3.png",
        // since file numbers start at 1.
        character.gameObject.SetActive(bIdx < DataTable.EndingConditionP.Length);
        if (bIdx < DataTable.EndingConditionP.Length)
        {
            AssetBundle chBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
            character.sprite2D = chBundle.LoadAsset<Sprite>("b_p16_" + (bIdx + 1) + ".png");
            character.MakePixelPerfect();
        }
        OnOk = OkDel;
    }

    public void okBtnClick()
    {
        // Only OK arms OnClose, so cancel closes without running OkDel.
        OnClose = OnOk;
        EndLayer();
    }

    public void cancelBtnClick()
    {
        EndLayer();
    }

    private void close()
    {
        // Leaving the scene's layers first means OkDel runs after the next queued layer of the
        // scene may already have started.
        base.EndLayer();
        if (OnClose != null)
        {
            OnClose();
        }
        OnClose = null;
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The back key reaches this override too, so the layer stays listed until the animation's end
    /// event calls OnCloseAniEnd.
    /// </summary>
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
