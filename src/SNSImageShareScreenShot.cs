/*
 * Shares a screenshot instead of a table image. The Twitter button runs a coroutine that shows the
 * Active object, captures a texture through sShotObj, posts it with the message field through
 * Ray_SNSManager, and hides Active again. The Facebook share uses the message field as its
 * description.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

public class SNSImageShareScreenShot : SNSImageShare {
    public screenShot sShotObj;
    public GameObject Active;
    public string message=string.Empty;

    /****
     * 트위터 처리
     * ************************/
    public override void twitBtnClicked()
    {
        if(!twitBtnLock)
        {
            // The lock is set before the coroutine starts, so taps during the capture are ignored.
            twitBtnLock = true;
            StartCoroutine("screenShot");
        }
    }

    /**
     * 페이스북 처리
     * **********************/

    public override void FaceBtnCliked()
    {
        if (!faceBtnLock)
        {
            faceBtnLock = true;
            shareFb();
            AudioController.Play("e_button");
        }
    }

    /// <summary>
    /// Because it is private, this does not replace the base shareFb. FaceBtnCliked and
    /// OnFacebookAuth are overridden here so that their calls reach this version.
    /// </summary>
    private void shareFb()
    {
        FacebookTextSend(GoldEventPopUp.Shared_URL, "일진에게 찍혔을 때", "좌충우돌 빵셔틀 로맨스!", message, GoldEventPopUp.FaceBook_Icon_URL);
    }

    IEnumerator screenShot()
    {
        // Active is shown 0.1 s before the capture so that it is on screen when the texture is
        // taken, and hidden once the post call has returned.
        Active.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Texture2D tex = sShotObj.takeScreenShotTexture2d();
        tex.Apply();
        // The captured texture is wrapped in a sprite to match the manager's image post call, then
        // destroyed right after that call.
        Singleton<Ray_SNSManager>.Instance.TwitterSendImage(message, SA_UnityExtensions.ToSprite(tex));
        Destroy(tex);
        yield return new WaitForSeconds(0.1f);
        Active.SetActive(false);
    }

    protected override void OnTwitterAuth(TWResult res)
    {
        Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
        if (res.IsSucceeded)
        {
            GoldEventPopUp.IsTwitterAuntifivated = true;
            // Retries the whole capture after a successful login, so the screenshot is taken
            // again.
            StartCoroutine("screenShot");
        }
    }

    protected override void OnFacebookAuth(FB_Result res)
    {
        Debug.Log("OnFacebookAuth : " + res.IsSucceeded);

        if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
            shareFb();
        }
        faceBtnLock = false;
    }
}
