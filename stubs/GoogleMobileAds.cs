// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), only what AdmobController uses.
// Ads always load (on the next frame) and, when shown, play on the loop one frame per step:
// rewarded video: opening -> started -> rewarded (watched to its end) -> closed; interstitial: closed two frames after Show.
// Each ad shown is logged ("Ad shown: rewarded", "Ad shown: interstitial").
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd s_Instance;
        static RewardBasedVideoAd() { Engine.OnReset += () => s_Instance = null; }
        public static RewardBasedVideoAd Instance => s_Instance ?? (s_Instance = new RewardBasedVideoAd());

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        bool m_Loaded;

        public void LoadAd(AdRequest request, string adUnitId) =>
            Engine.Post(() => { m_Loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });

        public bool IsLoaded() => m_Loaded;

        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            Debug.Log("Ad shown: rewarded");
            Engine.Post(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Engine.Post(() =>
                {
                    OnAdStarted?.Invoke(this, EventArgs.Empty);
                    Engine.Post(() =>
                    {
                        OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
                        Engine.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
                    });
                });
            });
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        bool m_Loaded, m_Destroyed;

        public void LoadAd(AdRequest request) =>
            Engine.Post(() => { if (m_Destroyed) return; m_Loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });

        public bool IsLoaded() => m_Loaded;

        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            Debug.Log("Ad shown: interstitial");
            Engine.Post(() => Engine.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty)));
        }

        public void Destroy() { m_Destroyed = true; m_Loaded = false; }
    }
}
