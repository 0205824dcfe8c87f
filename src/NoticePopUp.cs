/*
 * Shows a message bubble that closes itself. Enabling the object starts a two-second timer and
 * plays a sound, and either the timer or a screen touch calls EndLayer. EndLayer plays the Notice
 * animation, and onAnimationEnd then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class NoticePopUp : BCLayer{

    public MentBubble ment;
    public Animator anim;

    public void setNoticePopUp(string message)
    {
        ment.setMent(message);
    }

    public void screenTouch()
    {
        EndLayer();
    }

    IEnumerator AutoClose(float time)
    {
        yield return new WaitForSeconds(time);
        EndLayer();
    }

    void OnEnable()
    {
        // The coroutine is started by name with a single argument, which is the delay in seconds.
        StartCoroutine("AutoClose", 2f);
        AudioController.Play("e_tip_popup");
    }

    public override void StartLayer(){
		base.StartLayer();
		gameObject.SetActive(true);
	}

	public override void EndLayer(){
        base.EndLayer();
        anim.Play("Notice");
    }

    public void onAnimationEnd()
    {
        Close();
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
