/*
 * Share-for-gold viewer for an illustration. Init reads the share entry for an ID from
 * ImageShareTable, sets the reward amount and hides both share buttons and the tip. The Twitter
 * button posts the entry's image through the Ray_SNSManager singleton, whose reward event leads to
 * twitReward. The Facebook button logs in first when needed, and OnFacebookAuth retries the share.
 * A successful post grants gold, records the ID plus network in SharedIDList, hides that button
 * and opens a reward popup. Each button stays locked until a result handler releases it.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

public class SNSImageShare : MonoBehaviour {
    public GameObject btns;
    public GameObject backBtn;
    public GameObject twitBtn;
    public GameObject faceBookBtn;
    public GameObject tip;

    public UILabel[] rewardLabel;

    /// <summary>
    /// Must be set by Init or InitWithImg before any share button is pressed, since every share
    /// reads the table entry under this key.
    /// </summary>
    private string ShareID = string.Empty;
    /// <summary>
    /// Default reward, replaced by the table entry's reward in Init.
    /// </summary>
    private int rewGold = 20;

    private Sprite twitImage;
    private string twitMent;

    /// <summary>
    /// These locks ignore repeat taps while a share is pending. The result handlers release them.
    /// </summary>
    protected bool twitBtnLock = false;
    protected bool faceBtnLock = false;
    bool isdelay = false;

    /// <summary>
    /// Paired with OnDisable so that a disabled or destroyed viewer stops receiving reward and
    /// login events.
    /// </summary>
    protected virtual void OnEnable()
    {
        Ray_SNSManager.ActionSNS_Twitter_Reward += twitReward;

        SPFacebook.OnInitCompleteAction += OnFacebookInit;
        SPFacebook.OnAuthCompleteAction += OnFacebookAuth;
        SPFacebook.OnPostingCompleteAction += OnFacebookPost;
    }

    protected virtual void OnDisable()
    {
        Ray_SNSManager.ActionSNS_Twitter_Reward -= twitReward;

        SPFacebook.OnInitCompleteAction -= OnFacebookInit;
        SPFacebook.OnAuthCompleteAction -= OnFacebookAuth;
        SPFacebook.OnPostingCompleteAction -= OnFacebookPost;
    }

    /****
     * 트위터 처리
     * ************************/
    public virtual void twitBtnClicked()
    {
        if (!twitBtnLock)
        {
            twitBtnLock = true;
            AssetBundle AB = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.share_illust);
            ImageShareTable IST = new ImageShareTable();
            // The table is rebuilt on each click. The entry's shareImg names a .png inside the
            // share_illust bundle, which must already be loaded.
            twitImage = AB.LoadAsset<Sprite>(IST.getTable()[ShareID].shareImg + ".png");
            // The tweet text is the entry's message and the shared URL joined by a space.
            twitMent = IST.getTable()[ShareID].message + " " + GoldEventPopUp.Shared_URL;
            shareTwit();
            AudioController.Play("e_button");
        }
    }

    private void shareTwit()
    {
        Singleton<Ray_SNSManager>.Instance.TwitterSendImage(twitMent, twitImage);
    }

    /***
     * 페이스북 처리
     * ********************/
    public virtual void FaceBtnCliked()
    {
        if(!faceBtnLock)
        {
            faceBtnLock = true;
            shareFb();
            AudioController.Play("e_button");
        }
    }

    private void shareFb()
    {
        ImageShareTable IST = new ImageShareTable();
        // Fixed title and caption strings are used, with the entry's message as the link
        // description.
        FacebookTextSend(GoldEventPopUp.Shared_URL, "일진에게 찍혔을 때", "좌충우돌 빵셔틀 로맨스!", IST.getTable()[ShareID].message, GoldEventPopUp.FaceBook_Icon_URL);
            
    }

    protected virtual void twitReward()
    {
        GoldManager.gainGold(rewGold, false);
        // Appending the enum turns its name into text: ID "a1" is recorded as "a1twitter", so each
        // network's share is stored separately.
        Singleton<DataTable>.Instance.SharedIDList.addItem(ShareID + ImageShareTable.ShareType.twitter);
        twitBtn.SetActive(false);
        string message = string.Format("공유 보상으로 {0}골드를 받았습니다.", rewGold);
        Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen("트위터 공유 보상", message, rewGold, null, false);
        tip.SetActive(false);
        twitBtnLock = false;
    }

    /// <summary>
    /// Unlike twitReward, this does not clear faceBtnLock; OnFacebookPost does that after calling
    /// it.
    /// </summary>
    protected virtual void faceBookReward()
    {
        GoldManager.gainGold(rewGold, false);
        Singleton<DataTable>.Instance.SharedIDList.addItem(ShareID + ImageShareTable.ShareType.facebook);
        faceBookBtn.SetActive(false);
        string message = string.Format("공유 보상으로 {0}골드를 받았습니다.", rewGold);
        Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen("페이스북 공유 보상", message, rewGold, null, false);
        tip.SetActive(false);
    }

    /// <summary>
    /// Toggles the button bar. A visible bar plays Disappear, and a hidden bar is activated.
    /// TouchDelay then ignores further touches for one second.
    /// </summary>
    public void ScreenTouch()
    {
        if (!isdelay)
        {
            if (btns.activeSelf)
            {
                Debug.Log("deactive");
                Animator anim = btns.GetComponent<Animator>();
                anim.Play("Disappear");
            }
            else
            {
                Debug.Log("active");
                btns.SetActive(true);
            }
            StartCoroutine(TouchDelay(1f));
            AudioController.Play("e_button");
        }
    }

    IEnumerator TouchDelay(float time)
    {
        isdelay = true;
        yield return new WaitForSeconds(time);
        isdelay = false;
    }

    IEnumerator delatExcute(float time, EventDelegate.Callback del)
    {
        yield return new WaitForSeconds(time);
        del();
    }

    public void Init(string shareID)
    {
        ImageShareTable table = new ImageShareTable();

        ShareID = shareID;
        rewGold = table.getTable()[ShareID].reward;
        twitBtn.SetActive(false);
        faceBookBtn.SetActive(false);
        tip.SetActive(false);

        for (int i = 0; i < rewardLabel.Length; ++i)
        {
            rewardLabel[i].text = "+" + rewGold;
        }
    }

    /// <summary>
    /// Calls Init for every matching key whose entry has type 0. If several match, the last one
    /// wins; if none match, the viewer keeps its previous state.
    /// </summary>
    public void InitWithImg(string imgName)
    {
        ImageShareTable table = new ImageShareTable();

        string[] keys = table.getMatchKeys(imgName);

        for (int i = 0; i < keys.Length; ++i)
        {
            if (table.getTable()[keys[i]].type == 0)
            {
                Init(keys[i]);
            }
        }
    }

    /***
     * 트위터 로직 처리
	***/
	private void OnTwitterInit(TWResult res) {
		Debug.Log("OnTwitterInit : " + res.IsSucceeded);
            
        if(res.IsSucceeded)
        {

        }
	}

    protected virtual void OnTwitterAuth(TWResult res) {
		Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
		if(res.IsSucceeded) {
			// A successful login sets the shared authenticated flag and retries the share at once.
			GoldEventPopUp.IsTwitterAuntifivated = true;
            shareTwit();
		}
        twitBtnLock = false;
    }
		
	private void OnTwitterPost(TWResult res) {
		Debug.Log("OnTwitterPost : " + res.IsSucceeded);
            
        if(res.IsSucceeded) {
            twitReward();
		}
        // The lock is released on both success and failure so the player can retry.
        twitBtnLock = false;
	}
	
	/// <summary>
	/// Posts plain text only when already authenticated; otherwise it just starts authentication,
	/// and the post has to come from a later call.
	/// </summary>
	private void TwitterTextSend(string message) {
		if(!GoldEventPopUp.IsTwitterAuntifivated) {
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
            
		} else {
			SPTwitter.Instance.Post(message);
		}
	}
	
	protected IEnumerator TwitterScreenShotSend(string message) {
		if(!GoldEventPopUp.IsTwitterAuntifivated) {
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
		} else {
            yield return new WaitForSeconds(0.1f);
			
			// Reads the whole screen into an RGB texture after a 0.1 s wait, posts it, then
			// destroys the texture after the post call returns.
			int width = Screen.width;
			int height = Screen.height;
			
			var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			
			tex.Apply();

            SPTwitter.Instance.Post(message, tex);
			
			
			Destroy(tex);
            yield return new WaitForSeconds(0.1f);
		}
	}
		
	private void TwitterSendImage(string message, Sprite Image) {
		if(!GoldEventPopUp.IsTwitterAuntifivated) {
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
		} else {
            Texture2D _image = Image.texture;
            _image.Apply();

            SPTwitter.Instance.Post(message, _image);

            Destroy(_image);

		}
	}

    /***
     * 페이스북 로직 처리
     * **/
    protected void FacebookTextSend(string link, string linkName, string linkCaption, string linkDescription, string picture)
    {
        // When not authenticated this only logs in. The share happens when OnFacebookAuth sees a
        // logged-in session and calls shareFb again.
        if (!GoldEventPopUp.IsFacebookAuntifivated)
        {
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.Login();
        }
        else
        {
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.FeedShare(string.Empty, link, linkName, linkCaption, linkDescription, picture, string.Empty, string.Empty, string.Empty);
        }
    }

    private void OnFacebookInit()
    {
        Debug.Log("OnFacebookInit");

        if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {

        }
    }

    protected virtual void OnFacebookAuth(FB_Result res)
    {
        Debug.Log("OnFacebookAuth : " + res.IsSucceeded);

        // Login state is read from the SDK singleton rather than from res. The lock is released
        // whether or not the share was attempted.
        if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
            shareFb();
        }
        faceBtnLock = false;
    }

    private void OnFacebookPost(FB_PostResult res)
    {
        Debug.Log("OnFacebookPost : " + res.IsSucceeded);
        // Only a successful post pays out, and the lock is released either way.
        if (res.IsSucceeded)
        {
            faceBookReward();
        }
        faceBtnLock = false;
    }
}
