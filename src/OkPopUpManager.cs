/*
 * Single-button message popup. The OK button starts the Close animation, whose end event calls
 * closePopUP; that runs the optional stored callback once, ends the base layer and destroys the
 * object.
 */
using UnityEngine;

public class OkPopUpManager : BCLayer {
    public UIButton okBtn;
    public UILabel messageLabel;
    EventDelegate.Callback okDel;

    /// <summary>
    /// Only the label changes here: no listener is added to okBtn and okDel is left as it was.
    /// </summary>
    public void messagePopUp(string mes)
    {
        messageLabel.text = mes;
        this.gameObject.SetActive(true);
    }

    public void messagePopUp(string mes, EventDelegate.Callback del)
    {
        messageLabel.text = mes;
        if(del != null)
        {
            okDel = del;
        }
        okBtn.onClick.Add(new EventDelegate(EndLayer));
        this.gameObject.SetActive(true);
    }

    public void closePopUP()
    {
        if(okDel != null)
        {
            okDel();
            // Cleared after running so that a second close cannot fire the callback again.
            okDel = null;
        }
        base.EndLayer();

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
    }

    public void OnCloseAniEnd()
    {
        closePopUP();
    }
}
