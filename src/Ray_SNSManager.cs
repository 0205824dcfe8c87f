/*
 * Shares images to Twitter and Instagram through plugin managers, hooking their completion events
 * on enable and unhooking them on disable. Twitter posting needs authentication. When not authed,
 * TwitterSendImage stores the message and sprite and starts login, and OnTwitterAuth or
 * OnLoginSuccess posts the stored pair once login succeeds. Successful posts raise the static
 * ActionSNS_Twitter_Reward or ActionSNS_Insta_Reward. mIsPostingFlag blocks another Instagram
 * share until a result handler clears it.
 */
using UnityEngine;

using TwitterKit;
using TwitterKit.Unity;
using SA.Common.Pattern;

public class Ray_SNSManager : Singleton<Ray_SNSManager>
{
    public string TWITTER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
    public string TWITTER_SCREET_KEY = "YOUR_TWITTER_CONSUMER_SECRET";

    public System.Action OnTwitterPostSuccess;

    bool IsTwitterAuntifivated = false;

    /// <summary>
    /// These are static, so listeners subscribe without a reference to this instance. Each is
    /// invoked only when it is not null.
    /// </summary>
    public static System.Action ActionSNS_Twitter_Reward;
    public static System.Action<InstagramPostResult> ActionSNS_Insta_Reward;
    public static System.Action<InstagramPostResult> ActionSNS_Insta_Fail;

    /// <summary>
    /// Guards TwitterInit so both plugins are initialized once per instance, even though OnEnable
    /// calls it on every enable.
    /// </summary>
    bool isTwitInit = false;

    string mMessage = string.Empty;
    TwitterKit.Unity.TwitterSession mSession;
    Sprite mIllustTex;
    bool mIsTwitterAuntifivated = false;
    bool mIsPosting = false;
    /// <summary>
    /// Set while an Instagram share is in progress. The Twitter login and compose callbacks also
    /// clear it.
    /// </summary>
    bool mIsPostingFlag = false;

    void Awake()
    {

    }

    void Start()
    {
    }

    void OnEnable()
    {
        AndroidTwitterManager.Instance.OnPostingCompleteAction += OnTwitterPost;
        AndroidTwitterManager.Instance.OnAuthCompleteAction += OnTwitterAuth;
        // SPInstagram's event is reached through the type, unlike the Twitter manager's instance
        // events.
        SPInstagram.OnPostingCompleteAction += OnInstagramPost;

        TwitterInit();
    }

    void OnDisable()
    {
        AndroidTwitterManager.Instance.OnPostingCompleteAction -= OnTwitterPost;
        AndroidTwitterManager.Instance.OnAuthCompleteAction -= OnTwitterAuth;
        SPInstagram.OnPostingCompleteAction -= OnInstagramPost;
    }

    public void TwitterInit()
    {
        if (!isTwitInit)
        {
            isTwitInit = true;
            AndroidTwitterManager.Instance.Init(TWITTER_KEY, TWITTER_SCREET_KEY);
            SPTwitter.Instance.Init(TWITTER_KEY, TWITTER_SCREET_KEY);
        }
    }

    void OnTwitterAuth(TWResult res)
    {
        Debug.Log("Ray_ OnTwitterAuth : " + res.IsSucceeded);

        // On success the pending post saved by TwitterSendImage is sent. mIsPosting is cleared
        // first so that post goes out only once.
        if (res.IsSucceeded)
        {
            mIsPostingFlag = false;
            mIsTwitterAuntifivated = true;

            if (mIsPosting)
            {
                mIsPosting = false;
                TwitterSendImage(mMessage, mIllustTex);
            }
        }
        else if (AndroidTwitterManager.Instance.IsAuthed)
        {
            AndroidTwitterManager.Instance.LogOut();
        }
    }

    void OnTwitterPost(TWResult res)
    {
        Debug.Log("Ray_ OnTwitterPost : " + res.IsSucceeded);

        if (res.IsSucceeded)
        {
            if (ActionSNS_Twitter_Reward != null)
                ActionSNS_Twitter_Reward();

            Debug.Log("Ray_ OnTwitterPost : 성공성공성공");
        }
        else
        {
            // After a failed post the session is logged out if it is still authed, so the next
            // attempt authenticates again.
            if (AndroidTwitterManager.Instance.IsAuthed)
            {
                AndroidTwitterManager.Instance.LogOut();
            }

            Debug.Log("OnTwitterPost : 실패실패시");
        }
    }
    /// <summary>
    /// Overload for results typed as SA.Common.Models.Result. Only success is acted on, and nothing
    /// is logged out on failure.
    /// </summary>
    void OnTwitterPost(SA.Common.Models.Result res)
    {
        Debug.Log("OnTwitterPost : " + res.IsSucceeded);
        if (res.IsSucceeded)
        {
            if (ActionSNS_Twitter_Reward != null)
                ActionSNS_Twitter_Reward();
            Debug.Log("Ray_OnTwitterPost ///트위터 포스팅 성공 ");
        }
    }

    /// <summary>
    /// Handles a TwitterKit login the same way as OnTwitterAuth, and keeps the session in mSession.
    /// </summary>
    void OnLoginSuccess(TwitterSession _session)
    {
        mSession = _session;
        mIsPostingFlag = false;
        Debug.Log(mSession.id);
        mIsTwitterAuntifivated = true;

        if (mIsPosting)
        {
            mIsPosting = false;
            TwitterSendImage(mMessage, mIllustTex);
        }
    }

    void OnLoginFail(ApiError _error)
    {
        mIsPostingFlag = false;
        Debug.Log("Twitter Login Fail : " + _error);
    }

    void OnComposeSuccess(string _detail)
    {
        mIsPostingFlag = false;

        Debug.Log(_detail);

        if (ActionSNS_Twitter_Reward != null)
            ActionSNS_Twitter_Reward();
    }

    void OnComposeFail(ApiError _error)
    {
        Debug.Log("에러코드 : " + _error.code + " 트위터 공유 에러 : " + _error.message);
        mIsPostingFlag = false;
    }

    void OnComposeCancle()
    {
        Debug.Log("공유 취소");
        mIsPostingFlag = false;
    }

    public void TwitterSendImage(string message, Sprite Image)
    {
        Texture2D capTex = Image.texture;
        // Apply pushes the texture's pending pixel changes to the GPU before it is posted. Image
        // must not be null.
        capTex.Apply();

        // While not authed, only the latest message and sprite are kept, and they are posted from
        // the auth callback after login.
        if (AndroidTwitterManager.Instance.IsAuthed == false)
        {
            mMessage = message;
            mIllustTex = Image;
            mIsPosting = true;
            AndroidTwitterManager.Instance.AuthenticateUser();
        }
        else
        {
            AndroidTwitterManager.Instance.Post(message, capTex);
        }
    }

    // Instagram 
    public void InstaSendImage(Sprite Image, string message)
    {
        Debug.LogError("Ray_Insta 인스타 공유 시작");
        // A share already in progress makes this call do nothing. OnInstagramPost or
        // OnInstagramFail clears the flag.
        if (mIsPostingFlag)
            return;

        mIsPostingFlag = true;
        Texture2D capTex = Image.texture;
        capTex.Apply();
        SPInstagram.Instance.Share(capTex, message);
    }
    void OnInstagramPost()
    {
        // The parameterless completion is reported to listeners as RESULT_OK.
        if (ActionSNS_Insta_Reward != null)
            ActionSNS_Insta_Reward(InstagramPostResult.RESULT_OK);
        mIsPostingFlag = false;
    }
    void OnInstagramPost(InstagramPostResult _result)
    {
        Debug.Log("Ray_Insta ##### : " + _result);
        if (ActionSNS_Insta_Reward != null)
            ActionSNS_Insta_Reward(_result);

        mIsPostingFlag = false;
    }
    void OnInstagramFail(InstagramPostResult _result)
    {
        mIsPostingFlag = false;
    }

}
