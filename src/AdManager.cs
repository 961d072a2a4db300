using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Scene-wide owner of every banner, interstitial and rewarded video; Init must run before any load
/// or show call, or the null checks turn those calls into no-ops.
/// </summary>
public class AdManager : MonoBehaviour
{
	private static AdManager instance;
    public static AdManager getInstance
    {
        get
        {
            if(instance == null)
            {
                // Found lazily on first access and cached; stays null if no AdManager is in the
                // scene, so callers get null rather than an error.
                instance = FindObjectOfType(typeof(AdManager)) as AdManager;
            }
            return instance;
        }
    }
	// Ad IDs.
	private string adAppId = "ca-app-pub-0000000000000000~0000000000";
	private string interstitialAdAppId = "ca-app-pub-0000000000000000/0000000000";
	private string rewardAdAppId = "ca-app-pub-0000000000000000/0000000000";


	private string bannerAdAppId = "ca-app-pub-0000000000000000/0000000000";
	private BannerView banner;
	private BannerView quitBanner;



	private InterstitialAd interstitial;
	private InterstitialAd interstitialRank;
	private InterstitialAd interstitialTitle;


	private string interstitialRankAdAppId = "ca-app-pub-0000000000000000/0000000000";
	private string interstitialTitleAdAppId = "ca-app-pub-0000000000000000/0000000000";
	private string quitBannerAdAppId = "ca-app-pub-0000000000000000/0000000000";

	// Reward based video ad.
	private RewardBasedVideoAd rewardBasedVideo;
	private string rewardVideoAdAppId = "ca-app-pub-0000000000000000/0000000000";

	/// <summary>
	/// Set by SetAdRequestType before a video is shown; the rewarded handler reads it to choose
	/// between the gold grant and continuing the game.
	/// </summary>
	private DataMaster.AdRequestType adRequestType;

	private string adAppIdEditor = "unexpected_platform";

	/// <summary>
	/// Checked by the banner and interstitial paths only; rewarded videos ignore it so the player
	/// can still earn rewards with ads off.
	/// </summary>
	private bool isRemovedAds = false;

    /// <summary>
    /// Cycles 0 to 4: the fifth AddAdCount wraps it back to 0.
    /// </summary>
    private int adCount = 0;
    public int AdCount
    {
        get
        {
            return adCount;
        }
    }

    #region Ad initializattion
    void OnApplicationPause (bool isPaused)
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	public void Init ()
	{
		// Initialize the MobileAds SDK.
		MobileAds.Initialize (adAppId);

		// Create new banner ad and register event handler.
		banner = new BannerView (bannerAdAppId, AdSize.Banner, AdPosition.Top);

		// Banner events are wired before any LoadAd call so the first load result is not missed.
		banner.OnAdLoaded += OnLoadedBannerAD;
		banner.OnAdFailedToLoad += OnFailedToLoadBannerAD;

		quitBanner = new BannerView (quitBannerAdAppId, AdSize.MediumRectangle, AdPosition.Bottom);

		quitBanner.OnAdLoaded += OnLoadedQuitBannerAD;
		quitBanner.OnAdFailedToLoad += OnFailedToLoadQuitBannerAD;

		//InterstitialAdView binding.

		interstitial = new InterstitialAd (interstitialAdAppId);

		interstitial.OnAdLoaded += this.OnLoadedInterstitialAD;
		interstitial.OnAdFailedToLoad += this.OnFailedToLoadInterstitialAD;

		interstitial.OnAdClosed += this.OnCloseInterstitialAD;
		// Leaving the app through the ad is treated like closing it, so a fresh ad is requested
		// either way.
		interstitial.OnAdLeavingApplication += this.OnCloseInterstitialAD;


		interstitialRank = new InterstitialAd (interstitialRankAdAppId);

		interstitialRank.OnAdLoaded += this.OnLoadedInterstitialRankAD;
		interstitialRank.OnAdFailedToLoad += this.OnFailedToLoadInterstitialRankAD;

		interstitialRank.OnAdClosed += this.OnCloseInterstitialRankAD;
		interstitialRank.OnAdLeavingApplication += this.OnCloseInterstitialRankAD;

		interstitialTitle = new InterstitialAd (interstitialTitleAdAppId);

		interstitialTitle.OnAdLoaded += this.OnLoadedInterstitialTitleAD;
		interstitialTitle.OnAdFailedToLoad += this.OnFailedToLoadInterstitialTitleAD;

		interstitialTitle.OnAdClosed += this.OnCloseInterstitialTitleAD;
		interstitialTitle.OnAdLeavingApplication += this.OnCloseInterstitialTitleAD;


        #region RewardBasedVideoAds
        
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so handlers should be added only once.
		this.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Handlers are added on every Init call, so calling Init twice doubles each callback on
		// the shared video instance.
		this.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        #endregion
	}
    #endregion

    public void SetRemoveAds(bool isOn)
    {
        isRemovedAds = isOn;
    }

	#region Banner Code
	/// <summary>
	/// Hides all ads
	/// </summary>
	public void HideAllAds ()
	{
		if (banner != null) {
			banner.Hide ();
		}

		if (quitBanner != null) {
			quitBanner.Hide ();
		}
	}


	/// <summary>
	/// Pres the load banner A.
	/// </summary>
	public void PreLoadBannerAD ()
	{
        // Returning here leaves the banner unloaded, so it never appears while ads are off.
        if (isRemovedAds) { return; }

		if (banner == null) {
			return;
		}
		AdRequest request = new AdRequest.Builder ().Build ();

		// Load a banner ad.
		banner.LoadAd (request);
	}

	/// <summary>
	/// Raises the loaded banner AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnLoadedBannerAD (object sender, EventArgs args)
	{
		// The banner may finish loading during play; it stays hidden until LoadBannerAD shows it
		// again.
		if (PlayerInfoManager.getInstance.IsGaming) {
			banner.Hide ();
		} else {
            banner.Show ();
		}
	}

	/// <summary>
	/// Raises the failed to load banner AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnFailedToLoadBannerAD (object sender, EventArgs args)
	{
	}
	#endregion


	#region QuitBanner Code
	/// <summary>
	/// Pres the load quit banner AD.
	/// </summary>
	public void PreLoadQuitBannerAD ()
	{
        if (isRemovedAds) { return; }

		if (quitBanner == null) {
			return;
		}
		AdRequest request = new AdRequest.Builder ().Build ();

		// Load a banner ad.
		quitBanner.LoadAd (request);
	}

	/// <summary>
	/// Raises the loaded quit banner AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnLoadedQuitBannerAD (object sender, EventArgs args)
	{
		// The quit banner loads ahead of time and only shows if the exit popup is already open
		// when loading ends.
		if (!MenuManager.getInstance.IsActivedExitPopup ())
			quitBanner.Hide ();
		else
			quitBanner.Show ();
	}

	/// <summary>
	/// Raises the failed to load quit banner AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnFailedToLoadQuitBannerAD (object sender, EventArgs args)
	{
	}
	#endregion


	#region Intersitial Ads
	/// <summary>
	/// Raises the loaded interstitial AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnLoadedInterstitialAD (object sender, EventArgs args)
	{
	}

	/// <summary>
	/// Raises the failed to load interstitial AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnFailedToLoadInterstitialAD (object sender, EventArgs args)
	{
	}

	public void OnLoadedInterstitialRankAD (object sender, EventArgs args)
	{
	}

	/// <summary>
	/// Raises the failed to load interstitial AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnFailedToLoadInterstitialRankAD (object sender, EventArgs args)
	{
	}

	public void OnLoadedInterstitialTitleAD (object sender, EventArgs args)
	{
	}

	/// <summary>
	/// Raises the failed to load interstitial AD event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void OnFailedToLoadInterstitialTitleAD (object sender, EventArgs args)
	{
	}

	/// <summary>
	/// An interstitial can be shown once per load, so the next one is requested as soon as this one
	/// closes.
	/// </summary>
	public void OnCloseInterstitialAD (object sender, EventArgs args)
	{
		PreLoadInterstitialAD ();
	}

	public void OnCloseInterstitialRankAD (object sender, EventArgs args)
	{
		PreLoadInterstitialRankAD ();
	}


	public void OnCloseInterstitialTitleAD (object sender, EventArgs args)
	{
		// PreLoadInterstitialTitleAD has an empty body, so closing the title ad requests nothing.
		PreLoadInterstitialTitleAD ();
	}

	#endregion

	#region Show Ads Fuctions
	/// <summary>
	/// Loads the banner AD.
	/// </summary>
	public void LoadBannerAD ()
	{
        if (isRemovedAds) { return; }
		if (banner == null) {
			return;
		}

        // Only shows an already created banner; it does not request a new ad.
        banner.Show();
    }

	/// <summary>
	/// Hides the banner AD.
	/// </summary>
	public void HideBannerAD ()
	{
		if (banner == null) {
			return;
		}
		banner.Hide ();
	}

	/// <summary>
	/// Loads the quit banner AD.
	/// </summary>
	public void LoadQuitBannerAD ()
	{
        if (isRemovedAds) { return; }
		if (quitBanner == null) {
			return;
		}
		quitBanner.Show ();
	}

	/// <summary>
	/// Hides the quit banner AD.
	/// </summary>
	public void HideQuitBannerAD ()
	{
		if (quitBanner == null) {
			return;
		}
        quitBanner.Hide ();
	}
	#endregion

    /// <summary>
    /// Destroies the manager.
    /// </summary>
    public void DestroyManager()
    {
		// Stops the retry and delay coroutines so none of them touches an ad after it has been
		// destroyed.
		StopAllCoroutines ();

        if (banner != null)
        {
			banner.OnAdLoaded -= OnLoadedBannerAD;
			banner.OnAdFailedToLoad -= OnFailedToLoadBannerAD;
			banner.Destroy ();
        }
        if (quitBanner != null)
        {
			quitBanner.OnAdLoaded -= OnLoadedQuitBannerAD;
			quitBanner.OnAdFailedToLoad -= OnFailedToLoadQuitBannerAD;
			quitBanner.Destroy ();
        }
        if (interstitial != null)
        {
			interstitial.OnAdLoaded -= OnLoadedInterstitialAD;
			interstitial.OnAdFailedToLoad -= OnFailedToLoadInterstitialAD;

			interstitial.OnAdClosed -= this.OnCloseInterstitialAD;
			interstitial.OnAdLeavingApplication -= this.OnCloseInterstitialAD;
			interstitial.Destroy ();
        }
        if (interstitialRank != null)
        {
			interstitialRank.OnAdLoaded -= OnLoadedInterstitialRankAD;
			interstitialRank.OnAdFailedToLoad -= OnFailedToLoadInterstitialRankAD;

			interstitialRank.OnAdClosed -= this.OnCloseInterstitialRankAD;
			interstitialRank.OnAdLeavingApplication -= this.OnCloseInterstitialRankAD;
			interstitialRank.Destroy ();
        }
		// This check tests interstitialRank, not interstitialTitle, before using
		// interstitialTitle.
		if (interstitialRank != null) {
			
			interstitialTitle.OnAdLoaded -= OnLoadedInterstitialTitleAD;
			interstitialTitle.OnAdFailedToLoad -= OnFailedToLoadInterstitialTitleAD;

			interstitialTitle.OnAdClosed -= this.OnCloseInterstitialTitleAD;
			interstitialTitle.OnAdLeavingApplication -= this.OnCloseInterstitialTitleAD;
			interstitialTitle.Destroy ();
		}
        // The video instance is a shared singleton, so only its handlers are removed; it is not
        // destroyed.
        if (rewardBasedVideo != null)
        {
            #region RewardBasedVideoAds
			rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;

            #endregion
        }
    }


	#region interstitial Code
	/// <summary>
	/// Pres the load interstitial AD.
	/// </summary>
	public void PreLoadInterstitialAD ()
	{
        if (isRemovedAds) { return; }

		if (interstitial == null) {
			return;
		}
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the interstitial with the request.
		interstitial.LoadAd (request);
	}

	/// <summary>
	/// Pres the load interstitial rank AD.
	/// </summary>
	public void PreLoadInterstitialRankAD ()
	{
        if (isRemovedAds) { return; }
        if (interstitialRank == null) {
			return;
		}
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the interstitial with the request.
		interstitialRank.LoadAd (request);
	}

	/// <summary>
	/// Pres the load interstitial title AD.
	/// </summary>
	public void PreLoadInterstitialTitleAD ()
	{
	}

	/// <summary>
	/// Determines whether this instance is loaded interstitial title AD.
	/// </summary>
	/// <returns><c>true</c> if this instance is loaded interstitial title AD; otherwise, <c>false</c>.</returns>
	public bool IsLoadedInterstitialTitleAD ()
	{
        if (isRemovedAds) { return false; }
        if (interstitialTitle == null) {
			return false;
		}
		// False while ads are off, before Init, or until the title ad has finished loading.
		return interstitialTitle.IsLoaded ();
	}
	#endregion


	/// <summary>
	/// Sets the type of the ad request.
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetAdRequestType (DataMaster.AdRequestType type)
	{
		adRequestType = type;
	}

	/// <summary>
	/// Loads the interstitial AD.
	/// </summary>
	public void LoadInterstitialAD ()
	{
        if (isRemovedAds) { return; }
        if (interstitial == null) {
			return;
		}
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			// With nothing ready, this call shows nothing and only starts a load for the next
			// request.
			PreLoadInterstitialAD ();
		}
	}

	/// <summary>
	/// Loads the interstitial rank AD.
	/// </summary>
	public void LoadInterstitialRankAD ()
	{
        if (isRemovedAds) { return; }
        if (interstitialRank == null) {
			return;
		}
		if (interstitialRank.IsLoaded ()) {
			interstitialRank.Show ();
		} else {
			PreLoadInterstitialRankAD ();
		}
	}

	/// <summary>
	/// Loads the interstitial title AD.
	/// </summary>
	public void LoadInterstitialTitleAD ()
	{
        if (isRemovedAds) { return; }
        if (interstitialTitle == null) {
			return;
		}
		if (interstitialTitle.IsLoaded ()) {
			interstitialTitle.Show ();
		} else {
			// PreLoadInterstitialTitleAD is empty, so an unloaded title ad stays unloaded here.
			PreLoadInterstitialTitleAD ();
		}
	}

	/// <summary>
	/// Pres the load reward AD.
	/// </summary>
	public void PreLoadRewardAD ()
	{
		// Runs whether or not ads are removed, so rewarded videos stay available.
		AdRequest request = new AdRequest.Builder ().Build ();
		this.rewardBasedVideo.LoadAd (request, rewardVideoAdAppId);
	}

	/// <summary>
	/// Loads the reward AD.
	/// </summary>
	public void LoadRewardAD ()
	{
		// The reward icon sprite decides which reward the video is for; a null sprite throws here.
		Debug.Log ("视频类型"+ PlayerInfoManager.getInstance.GetImageRewardStepIcon.sprite);

        // Matches on the sprite asset name, so renaming the asset stops this branch from firing.
        if( PlayerInfoManager.getInstance.GetImageRewardStepIcon.sprite.name == "video_gold")
        {
    		// Calls the Android activity through JNI; this path exists only on an Android player.
    		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	    	{
		    	using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			    {
			    		// The activity method and reward key are passed as plain strings and must
			    		// match the native side.
			    		jo.Call("ShowVideo", "Gold200");
			    }
		    }
        }

        if( PlayerInfoManager.getInstance.GetImageRewardStepIcon.sprite.name == "continue_5turnget")
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowVideo", "Moves5");
				}
			}
		}

		// The rewarded video itself: loaded, then shown once ready; its events give the reward.
		StartCoroutine(RetryLoadRewardAds());
    }


    /// <summary>
    /// Waits up to 4.2 s in total: 0.2 s, then 2 s, then two more 1 s checks before it gives up.
    /// The waits are realtime, so the video still comes while the game is paused (timeScale 0)
    /// behind the continue or charge popup.
    /// </summary>
    IEnumerator RetryLoadRewardAds()
    {
	    PreLoadRewardAD();
	    yield return new WaitForSecondsRealtime(0.2f);
	    // The black wait frame covers the screen while loading; ADOpenDelay or ADFailDelay clears
	    // it later.
	    MenuManager.getInstance.SetWaitFrameBlack(true);
	    yield return new WaitForSecondsRealtime(2f);

	    if(rewardBasedVideo.IsLoaded())
	    {
		    // Started before Show so the wait frame is cleared about 0.7 s later, even if no open
		    // event arrives.
		    StartCoroutine(ADOpenDelay());
		    rewardBasedVideo.Show();
	    }
	    else
	    {
		    yield return new WaitForSecondsRealtime(1f);

		    if(rewardBasedVideo.IsLoaded())
		    {
			    StartCoroutine(ADOpenDelay());
			    rewardBasedVideo.Show();
		    }
		    else
		    {
			    yield return new WaitForSecondsRealtime(1f);

			    if(rewardBasedVideo.IsLoaded())
			    {
				    StartCoroutine(ADOpenDelay());
				    rewardBasedVideo.Show();
			    }
			    else
			    {
				    // All three checks failed; the wait frame is removed after 2 s.
				    StartCoroutine(ADFailDelay());
			    }
		    }
	    }
    }

	IEnumerator ADOpenDelay()
	{
		yield return new WaitForSeconds(0.2f);
		MenuManager.getInstance.SetWaitFrameBlack(true);
		yield return new WaitForSeconds(0.5f);

		MenuManager.getInstance.SetWaitFrameBlack(false);


	}


	/// <summary>
	/// Used on every failure path, so the black wait frame never stays on screen for good.
	/// </summary>
	IEnumerator ADFailDelay()
	{
		yield return new WaitForSeconds(2.0f);
		MenuManager.getInstance.SetWaitFrameBlack(false);

	}

	IEnumerator PlayRewardAD()
	{
		yield return null;
	}

	#region Reward based video callback handlers
	/// <summary>
	/// Raises the reward based video AD loaded event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
	{

	}

	/// <summary>
	/// Raises the reward based video fail to Load event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
        // Load failures also clear the wait frame after 2 s.
        StartCoroutine(ADFailDelay());
	}

	/// <summary>
	/// Raises the reward based video opened event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
	{
		MenuManager.getInstance.SetWaitFrameBlack (false);
		// Closes the reward popup once the video opens, so a second request cannot start from it.
		PlayerInfoManager.getInstance.HideRewardStepPopup ();
	}
    
	/// <summary>
	/// Raises the reward based video started event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
	{
	}

	/// <summary>
	/// Raises the reward based video closed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
        // The video instance holds one ad at a time, so the next one is requested right after
        // close.
        PreLoadRewardAD();
	}

	/// <summary>
	/// Raises the reward based video rewarded event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		// Any request type other than Gold or ContinueGame grants nothing.
		if (adRequestType == DataMaster.AdRequestType.Gold) {
		 	//골드 200 증정
		 	MenuManager.getInstance.SetWaitFrameBlack (false);
			PlayerInfoManager.getInstance.HideChargePopup ();
			// Fixed grant of 200 gold for each rewarded event.
			PlayerInfoManager.getInstance.AddGold (200);

		 } else if (adRequestType == DataMaster.AdRequestType.ContinueGame) {

            GameMaster.getInstance.Continue();

		 }
        
	}

	/// <summary>
	/// Raises the reward based video left application event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
	{
        PreLoadRewardAD();
    }
    #endregion


    public void ResetAdCount()
    {
        adCount = 0;
    }

    public void AddAdCount()
    {
        adCount++;

        // Example: counts 1, 2, 3, 4, then the fifth call goes to 5 and resets to 0.
        if(adCount > 4)
        {
            ResetAdCount();
        }
    }


}
