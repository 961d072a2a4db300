// Stand-in for the Google Mobile Ads SDK (ad service): no ads are fetched or drawn. LoadAd marks the ad
// loaded and raises OnAdLoaded; Show on a loaded ad raises its opening and closing events (a rewarded
// video raises OnAdOpening, OnAdStarted, OnAdRewarded, then OnAdClosed); Show on an ad not loaded does
// nothing. Each call prints one line. Only the members that the scripts call, plus readable state for tests.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // failure and leaving events: nothing here fails or leaves the app

namespace GoogleMobileAds.Common
{
    internal static class Placeholder { }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("Ads: initialized"); }

        /// <summary>Test hook: forgets the banners made, the interstitial count and the rewarded video.</summary>
        public static void ResetForTest()
        {
            BannerView.Created.Clear();
            InterstitialAd.ShownCount = 0;
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");

        readonly string name;

        AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class BannerView
    {
        /// <summary>Every banner made since the last reset, in order (for tests).</summary>
        public static readonly List<BannerView> Created = new List<BannerView>();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public AdSize Size { get; }
        public bool IsLoaded { get; private set; }
        public bool IsShowing { get; private set; }

        bool destroyed;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            Size = size;
            Created.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            IsLoaded = true;
            Debug.Log("Ads: banner " + Size + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (destroyed || !IsLoaded) { Debug.Log("Ads: banner " + Size + " not loaded, not shown"); return; }
            IsShowing = true;
            Debug.Log("Ads: banner " + Size + " shown");
        }

        public void Hide()
        {
            IsShowing = false;
            Debug.Log("Ads: banner " + Size + " hidden");
        }

        public void Destroy()
        {
            IsShowing = IsLoaded = false;
            destroyed = true;
            Debug.Log("Ads: banner " + Size + " destroyed");
        }
    }

    public class InterstitialAd
    {
        /// <summary>How many interstitials were shown since the last reset (for tests).</summary>
        public static int ShownCount { get; internal set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;
        bool destroyed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            Debug.Log("Ads: interstitial loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Shows once per load: the ad is spent before OnAdClosed, so a handler may load the next.</summary>
        public void Show()
        {
            if (!loaded) { Debug.Log("Ads: interstitial not loaded, not shown"); return; }
            loaded = false;
            ShownCount++;
            Debug.Log("Ads: interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
            Debug.Log("Ads: interstitial destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>How many videos were shown to the end (for tests).</summary>
        public int ShownCount { get; private set; }

        bool loaded;

        internal RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Debug.Log("Ads: rewarded video loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) { Debug.Log("Ads: rewarded video not loaded, not shown"); return; }
            loaded = false;
            ShownCount++;
            Debug.Log("Ads: rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
