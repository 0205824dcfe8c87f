// Stand-in for Stan's Assets (SA.Common, SPTwitter, AndroidTwitterManager, SPInstagram, SPFacebook): sign-in and
// posting succeed at once, post nowhere and raise their completion events with a success result.
using System;
using UnityEngine;

namespace SA.Common.Pattern
{
    // One component per type, on a GameObject of its own made on first use.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public Result(bool succeeded)
        {
            IsSucceeded = succeeded;
        }

        public bool IsSucceeded { get; private set; }
    }
}

public class TWResult : SA.Common.Models.Result
{
    public TWResult(bool succeeded) : base(succeeded) { }
}

public class FB_Result : SA.Common.Models.Result
{
    public FB_Result(bool succeeded) : base(succeeded) { }
}

public class FB_PostResult : FB_Result
{
    public FB_PostResult(bool succeeded) : base(succeeded) { }
}

public enum InstagramPostResult { RESULT_OK }

public static class SA_UnityExtensions
{
    public static Sprite ToSprite(this Texture2D texture)
    {
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}

public class AndroidTwitterManager : SA.Common.Pattern.Singleton<AndroidTwitterManager>
{
    public event Action<TWResult> OnAuthCompleteAction;
    public event Action<TWResult> OnPostingCompleteAction;

    public bool IsAuthed { get; private set; }

    public void Init(string consumerKey, string consumerSecret)
    {
        Debug.Log("AndroidTwitterManager.Init");
    }

    public void AuthenticateUser()
    {
        IsAuthed = true;
        if (OnAuthCompleteAction != null)
            OnAuthCompleteAction(new TWResult(true));
    }

    public void LogOut()
    {
        IsAuthed = false;
    }

    public void Post(string status, Texture2D image)
    {
        Debug.Log("Twitter post: " + status);
        if (OnPostingCompleteAction != null)
            OnPostingCompleteAction(new TWResult(true));
    }
}

public class SPTwitter : SA.Common.Pattern.Singleton<SPTwitter>
{
    /// <summary>
    /// SPTwitter only logs: its sign-in and posts here change no state and raise no event.
    /// </summary>
    public void Init(string consumerKey, string consumerSecret) { Debug.Log("SPTwitter.Init"); }
    public void AuthenticateUser() { Debug.Log("SPTwitter.AuthenticateUser"); }
    public void Post(string status) { Debug.Log("Twitter post: " + status); }
    public void Post(string status, Texture2D image) { Debug.Log("Twitter post: " + status); }
}

public class SPInstagram : SA.Common.Pattern.Singleton<SPInstagram>
{
    public static event Action<InstagramPostResult> OnPostingCompleteAction;

    public void Share(Texture2D image, string message)
    {
        Debug.Log("Instagram post: " + message);
        if (OnPostingCompleteAction != null)
            OnPostingCompleteAction(InstagramPostResult.RESULT_OK);
    }
}

public class SPFacebook : SA.Common.Pattern.Singleton<SPFacebook>
{
    // Nothing here inits Facebook, so this is never raised.
    public static event Action OnInitCompleteAction { add { } remove { } }
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<FB_PostResult> OnPostingCompleteAction;

    public bool IsLoggedIn { get; private set; }

    public void Login()
    {
        IsLoggedIn = true;
        if (OnAuthCompleteAction != null)
            OnAuthCompleteAction(new FB_Result(true));
    }

    public void FeedShare(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
    {
        // Of the share's fields only link and linkDescription are logged; the rest are ignored.
        Debug.Log("Facebook post: " + link + " " + linkDescription);
        if (OnPostingCompleteAction != null)
            OnPostingCompleteAction(new FB_PostResult(true));
    }
}
