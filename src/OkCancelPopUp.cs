/*
 * Two-button confirm dialog that closes in two stages. Ok or Cancel chooses which stored callback
 * becomes OnClose and starts the Close animation. Only when that animation reports its end does
 * closePopUP run the chosen callback, clear all listeners, and then hide or destroy the object.
 * The shorter setChoicePopUP overloads add the caller's delegate straight to the OK button, so it
 * runs on click instead of after the animation.
 */
using UnityEngine;

public class OkCancelPopUp : BCLayer {
    public bool isDontDestroy = false;
    public UILabel message;
    public UILabel cautionLabel;
    public UIButton okBtn;
    public UIButton cancelBtn;
    public UILabel okBtnLabel;
    public UILabel cancelBtnLabel;
    public GameObject gBar;

    /// <summary>
    /// OnOk and OnCancel hold the two choices, and OnClose holds whichever one was picked until the
    /// close animation finishes.
    /// </summary>
    EventDelegate.Callback OnCancel;
    EventDelegate.Callback OnOk;
    EventDelegate.Callback OnClose;

    /// <summary>
    /// Empty strings keep the prefab's default text; a null delegate keeps a callback set earlier
    /// while this popup is open.
    /// </summary>
    public void setChoicePopUP(string mes,string caution, string okText, string cancelText, EventDelegate.Callback okDel, EventDelegate.Callback cancelDel, bool goldBar = false)
    {
        if (mes != string.Empty)
        {
            message.text  = mes;
        }
        if(caution != string.Empty && cautionLabel != null)
        {
            cautionLabel.text = caution;
            cautionLabel.gameObject.SetActive(true);
        }
        if (okText != string.Empty)
        {
            okBtnLabel.text = okText;
        }
        if(cancelText != string.Empty)
        {
            cancelBtnLabel.text = cancelText;
        }
        if(okDel != null)
        {
            OnOk = okDel;
        }
        // Ok and Cancel are added on every call, so calling this twice before the popup closes adds
        // duplicate handlers.
        okBtn.onClick.Add(new EventDelegate(Ok));

        if (cancelDel != null)
        {
            OnCancel = cancelDel;
        }
        cancelBtn.onClick.Add(new EventDelegate(Cancel));
        if (gBar != null)
        {
            gBar.SetActive(goldBar);
        }
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Here the caller's delegate is a button listener, so it fires immediately on click, while
    /// OnOk keeps whatever an earlier call stored.
    /// </summary>
    public void setChoicePopUP(string mes, string caution, EventDelegate.Callback d)
    {
        message.text = mes;
        if(cautionLabel != null)
        {
            cautionLabel.text = caution;
            cautionLabel.gameObject.SetActive(true);
        }
        okBtn.onClick.Add(new EventDelegate(d));
        okBtn.onClick.Add(new EventDelegate(Ok));
        this.gameObject.SetActive(true);
    }

    public void setChoicePopUP(string mes, EventDelegate.Callback d)
    {
        message.text = mes;
        okBtn.onClick.Add(new EventDelegate(d));
        okBtn.onClick.Add(new EventDelegate(Ok));
        this.gameObject.SetActive(true);
    }

    public void setChoicePopUP(EventDelegate.Callback d)
    {
        okBtn.onClick.Add(new EventDelegate(d));
        okBtn.onClick.Add(new EventDelegate(Ok));
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// y runs straight from the OK button's click. n is only stored as OnCancel, and it runs after
    /// the close animation if Cancel is invoked.
    /// </summary>
    public void setChoicePopUP(EventDelegate.Callback y, EventDelegate.Callback n)
    {
        okBtn.onClick.Add(new EventDelegate(y));
        okBtn.onClick.Add(new EventDelegate(Ok));

        if(n != null)
        {
            OnCancel = n;
        }
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// The callbacks and button listeners are cleared after running so a reused popup does not
    /// fire them again.
    /// </summary>
    public void closePopUP()
    {
        // The base layer is ended before the chosen callback runs.
        base.EndLayer();
        if (OnClose != null)
        {
            OnClose();
            OnClose = null;
        }
        OnOk = null;
        OnCancel = null;
        // Clearing both click lists also removes the delegates added by the shorter overloads, so
        // the next setChoicePopUP call starts with empty buttons.
        okBtn.onClick.Clear();
        cancelBtn.onClick.Clear();
        if (cautionLabel != null)
        {
            cautionLabel.gameObject.SetActive(false);
        }
        // When isDontDestroy is true, the same instance is hidden and kept for the next use
        // instead of being destroyed.
        if (isDontDestroy)
        {
            this.gameObject.SetActive(false);
        }
        else
        { 
            Destroy(this.gameObject);
        }
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// This does not call base.EndLayer. That happens in closePopUP, once the Close animation's end
    /// event reaches OnCloseAniEnd.
    /// </summary>
    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    /// <summary>
    /// If both buttons are pressed before the animation ends, the later press decides OnClose. With
    /// no ok callback stored, OnClose stays null after any earlier close.
    /// </summary>
    public void Ok()
    {
        if (OnOk != null)
        {
            OnClose = OnOk;
        }
        EndLayer();
    }

    public void Cancel()
    {
        if (OnCancel != null)
        {
            OnClose = OnCancel;
        }
        EndLayer();
    }

    public void OnCloseAniEnd()
    {
        closePopUP();
    }
}
