/*
 * Reward popup showing a tag, a message and a number drawn as images. EndLayer plays the Close
 * animation, and its end event calls Close, which runs the optional callback once and destroys the
 * object.
 */
using UnityEngine;

public class RewardGoldPopUp : BCLayer {
    public UILabel tag;
    public UILabel message;

    public ImageNumber number;
    EventDelegate.Callback OnEnd;

    private void Close()
    {
        base.EndLayer();
        if(OnEnd != null)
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
        AudioController.Play("e_gold");
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
    }

    public void OnCloseAniEnd()
    {
        Close();
    }

    public void setRewardGoldPopUp(string tag, string message, int reward, EventDelegate.Callback OnClose = null)
    {
        this.tag.text = tag;
        this.message.text = message;
        number.setNumber(reward);
        // Passing null clears any earlier callback, so the last call decides what runs on close.
        OnEnd = OnClose;
    }
}
