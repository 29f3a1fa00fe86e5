// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): ads load at once while the network is reachable, show at once and raise their events synchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// This does nothing here, while the SDK starts its initialization at this call.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public List<string> TestDevices = new List<string>();
        public class Builder { public AdRequest Build() => new AdRequest(); }
        internal static bool Online => Application.internetReachability != NetworkReachability.NotReachable;
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("banner");
        public static readonly AdSize MediumRectangle = new AdSize("rectangle banner");
        internal readonly string label;
        AdSize(string label) { this.label = label; }
    }

    public enum AdPosition { Top = 0, Bottom = 1 }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class CustomNativeEventArgs : EventArgs { }
    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly AdSize size;
        bool loaded, destroyed;
        public bool Visible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { size = adSize; }
        /// <summary>
        /// Offline loads end silently here because this banner has no events; the SDK's BannerView
        /// raises OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed || !AdRequest.Online) return;
            bool first = !loaded;
            loaded = true;
            if (first) Show();
        }
        public void Show()
        {
            if (destroyed || Visible) return;
            Visible = true;
            if (loaded) Engine.Output("ad: " + size.label + " shown");
        }
        public void Hide()
        {
            if (destroyed || !Visible) return;
            Visible = false;
            if (loaded) Engine.Output("ad: " + size.label + " hidden");
        }
        public void Destroy() { Hide(); destroyed = true; loaded = false; }
    }

    public class InterstitialAd
    {
        bool loaded, shown, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request)
        {
            if (destroyed || shown) return;
            if (!AdRequest.Online) { OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" }); return; }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded && !shown && !destroyed;
        public void Show()
        {
            if (!IsLoaded()) return;
            shown = true;
            Engine.Output("ad: interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        internal static void Reset() => Instance = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (!AdRequest.Online) { OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" }); return; }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Output("ad: video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is raised on every show here; in the SDK it comes only when the user
            // watches the video to the rewarded point.
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
