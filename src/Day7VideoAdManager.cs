using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

/// <summary>
/// 광고 매니저 비디오
/// </summary>
public class Day7VideoAdManager : Singleton<Day7VideoAdManager> {

	private RewardBasedVideoAd mRewardBasedVideo; // 보상형 비디오 광고 매니저
	public event System.Action Day7VideoAdFinished;
	/// <summary>
	/// Set in the close callback and consumed in Update, so the reward coroutine starts from Update
	/// and not inside the ad callback.
	/// </summary>
	private bool rewardFlag = false;

	private bool mRewardBasedIsLoaded;
	/// <summary>
	/// Set when the ad grants a reward. It becomes rewardFlag only when the ad closes, so a video
	/// closed without a reward grants nothing.
	/// </summary>
	private bool mVideoAdRewardFlag = false;

	void Start ()
	{
		this.RequestRewardBasedVideo(); // 보상형 비디오 광고 로드
	}

	void Update ()
	{
		if (this.rewardFlag)
		{
			this.rewardFlag = false;
			StartCoroutine (this.DelayVideoAdReward ());
		}
	}

	// 비디오 광고 로드
	private void RequestRewardBasedVideo()
	{
		this.mRewardBasedVideo = RewardBasedVideoAd.Instance;

		// This flag tracks whether handlers are attached to the shared instance, so a repeated
		// call never subscribes them twice.
		if (!this.mRewardBasedIsLoaded)
		{
			// Called when an ad request has successfully loaded.
			this.mRewardBasedVideo.OnAdLoaded += OnRewardBasedVideoLoaded;
			// Called when an ad request failed to load.
			this.mRewardBasedVideo.OnAdFailedToLoad += OnRewardBasedVideoFailedToLoad;
			// Called when an ad is shown.
			this.mRewardBasedVideo.OnAdOpening += OnRewardBasedVideoOpened;
			// Called when the ad starts to play
			this.mRewardBasedVideo.OnAdStarted += OnRewardBasedVideoStarted;
			// Called when the user should be rewarded for watching a video.
			this.mRewardBasedVideo.OnAdRewarded += OnRewardBasedVideoRewarded;
			// Called when the ad is closed.
			this.mRewardBasedVideo.OnAdClosed += OnRewardBasedVideoClosed;
			// Called when the ad click caused the user to leave the application.
			this.mRewardBasedVideo.OnAdLeavingApplication += OnRewardBasedVideoLeftApplication;

			this.mRewardBasedIsLoaded = true;
		}

		this.LoadRewardBasedVideo();
	}

	private void LoadRewardBasedVideo()
	{
		// Loading with request object and Ad Unit ID
		AdRequest request = new AdRequest.Builder().Build();
		this.mRewardBasedVideo.LoadAd(request, Day7SDKSettings.Instance.VideoAdKey);
	}

	// 비디오 광고 보여주기
	public void ShowVideoAd()
	{
        // Restarting stops repeated taps from stacking pollers. CheckVideoAd polls every frame
        // until an ad is loaded, with no timeout, so a load that failed is asked for again here.
		if (!mRewardBasedVideo.IsLoaded ())
			this.LoadRewardBasedVideo ();
        StopCoroutine ("CheckVideoAd");
		StartCoroutine ("CheckVideoAd");
	}

	IEnumerator CheckVideoAd()
	{
		while (true) {
			if (mRewardBasedVideo.IsLoaded ()) {
				mRewardBasedVideo.Show ();
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	#region AdMob Callbacks
	// 광고 콜백 수행
	public void OnRewardBasedVideoLoaded(object sender, System.EventArgs args)
	{
		Debug.LogError("OnRewardBasedVideoLoaded");
	}

	public void OnRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.LogError("OnRewardBasedVideoFailedToLoad: " + args.Message);
	}

	public void OnRewardBasedVideoOpened(object sender, System.EventArgs args)
	{
		Debug.LogError("OnrewardBasedVideoOpened");
	}

	public void OnRewardBasedVideoStarted(object sender, System.EventArgs args)
	{
		Debug.LogError("OnRewardBasedVideoStarted");
	}

	public void OnRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		// The next video is requested as soon as one closes, so one can be ready for the next
		// ShowVideoAd.
		this.LoadRewardBasedVideo();

		if (mVideoAdRewardFlag) {
			mVideoAdRewardFlag = false;
			rewardFlag = true;
		}
	}

	IEnumerator DelayVideoAdReward() {
		// Day7VideoAdFinished fires one second after the ad closed.
		yield return new WaitForSeconds(1);

		if (Day7VideoAdFinished != null) {
			Day7VideoAdFinished ();
		}
	}

	public void OnRewardBasedVideoRewarded(object sender, Reward reward)
	{
		mVideoAdRewardFlag = true;
	}

	public void OnRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
	{
		Debug.LogError("OnRewardBasedVideoLeftApplication");
	}
	#endregion
}
