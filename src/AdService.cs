/*
 * Wraps the Heyzap ad SDK: Init starts it, registers the rewarded-video listener, shows a bottom
 * banner and loads cross-promotion content unless remove-ad is owned. ShowVideoAd stores the
 * reward type in a shared field, and the listener's completion callback reads it to grant the
 * reward. CheckToShowFullScreenAd throttles interstitials with a call counter.
 */
using Heyzap;
using UnityEngine;

public class AdService : MonoBehaviour
{
    private const string HZ_ID = "YOUR_HEYZAP_PUBLISHER_ID";

    public static AdService Instance;

    /// <summary>
    /// Shared between ShowVideoAd and the completion callback so the reward given matches the last
    /// video started.
    /// </summary>
    private VideoType type;

    //Max count to call fullscreen ad.
    private int MAX_COUNT_TO_SHOW_FULLSCREEN_AD = 4;

    //Current count to call fullscreen ad.
    private int CURRENT_COUNT = 2;

    //Minimum score to show ad.
    private int MIN_SCORE_TO_SHOW_AD = 2;

    /// <summary>
    /// Only the first AdService to wake becomes Instance; later copies keep running but are never
    /// reached through Instance.
    /// </summary>
    private void Awake()
    {
        // If No AdService is present in the scene
        if (Instance == null)
        {
            // Keep Current AdService
            Instance = this;
        }
    }

    /// <summary>
    /// Reads StoreManager purchase state, so it is meant to run once the store is ready, as
    /// PurchaseManager does on store init.
    /// </summary>
    public void Init()
    {
        HeyzapAds.Start(HZ_ID, HeyzapAds.FLAG_NO_OPTIONS);
        RegisterIncentiveAdEvent();
        ShowBanner();

        if (!StoreManager.IsPurchasedRemoveAd())
        {
            CrossPromotion.DownloadContents(
                (bool done) =>
                {
                });
        }
    }

    private void ShowBanner()
    {
        if (!StoreManager.IsPurchasedRemoveAd())
        {
            HZBannerShowOptions options = new HZBannerShowOptions();
            options.Position = HZBannerShowOptions.POSITION_BOTTOM;
            HZBannerAd.ShowWithOptions(options);
        }
    }

    private static void HideBanner()
    {
        HZBannerAd.Hide();
    }

    private void ShowInterstitialAd()
    {
        if(!StoreManager.IsPurchasedRemoveAd())
        {
            HZInterstitialAd.Show();
            CrossPromotion.ShowInterstitial();
        }
    }

    public void ShowVideoAd(VideoType type)
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            // Fetching right after showing preloads the next rewarded video so a later IsAvailable
            // check can succeed.
            HZIncentivizedAd.Fetch();

            this.type = type;
        }

    }

    private void RegisterIncentiveAdEvent()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {

            // Any other ad state string is ignored; an incomplete view reaches VideoFinishedFully
            // but grants nothing.
            if (adState.Equals("incentivized_result_complete"))
            {
                VideoFinishedFully(true);
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
               VideoFinishedFully(false);
            }
        };

        HZIncentivizedAd.SetDisplayListener(listener);
    }

    public static bool IsVideoAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    void VideoFinishedFully(bool isFinished)
    {
        if(isFinished)
        {
            // COIN adds 25 virtual currency and shows a popup; REVIVAL resumes play through
            // GameManager, which reloads the scene with the revive flag set.
            if (type == VideoType.COIN)
            {
                StoreManager.GiveProduct("VIRTUAL_CURRENCY", 25);
                IncentivePopUp.Instance.Open("25 COINS!", "OK", false, (isButtonClicked) => { });
            }
            else if(type == VideoType.REVIVAL)
            {
                GameManager.Instance.DoResume();
            }
        }
    }

    /// <summary>
    /// Method to check if it can show fullscreen ad.
    /// </summary>
    public void CheckToShowFullScreenAd()
    {
        // With the start value 2 and max 4, the first call makes 3 (no ad) and the second makes 4,
        // which shows an interstitial if one is available and resets to 0; after that, every
        // fourth call qualifies.
        CURRENT_COUNT++;

        // A score of 200 or more shows the ad whatever the counter or availability.
        if ((HZInterstitialAd.IsAvailable() && CURRENT_COUNT >= MAX_COUNT_TO_SHOW_FULLSCREEN_AD) || ScoreManager.score >= 200)
        {
            Debug.Log("Show Ad");
            CURRENT_COUNT = 0;
            ShowInterstitialAd();
        }
    }

    /// <summary>
    /// Called after store init and after every purchase, so the banner and remove-ad button follow
    /// the purchase state.
    /// </summary>
    public static void CheckToRemoveAd()
    {
        if (StoreManager.IsPurchasedRemoveAd())
        {
            HideBanner();
            UIRemoveAd.RemoveButton();
        }
        else
        {
            UIRemoveAd.ShowButton();
        }
    }

}
