// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a load fails with no network; a loaded video, when
// shown, reports opening, started, rewarded and closed at once, as if watched to the end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        // No ad is clicked, so this is never raised.
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        bool loaded;

        /// <summary>
        /// request and adUnitId are ignored and the result comes during the call; the real SDK
        /// fetches an ad for that unit id and reports the load later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
                return;
            }
            loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("RewardBasedVideoAd.Show");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            // Type and Amount are fixed here; the real SDK reports the reward set for the ad unit.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
