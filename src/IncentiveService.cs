/*
 * Chooses which incentives appear on the game-over screen and when to ask for a rating, using
 * flags and timestamps kept in PlayerPrefs. CheckOffer turns on up to three offer buttons on
 * UIGameOver and slides each one in from alternating sides. The free gift shows on a fresh
 * install, or once six hours have passed since the saved offer time. The rating prompt needs a
 * second check in the same session, no rated flag and four hours since the saved rate time.
 * Timestamps are local time written by SaveCurrentTime and read back by GetTime.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class IncentiveService : MonoBehaviour
{
    public static IncentiveService Instance;
    const string DAILY_OFFER_TIME = "DAILY_OFFER_TIME";
    const string FIRST_TIME_OFFER = "FIRST_TIME_OFFER";
    const int MAX_HOURS_TO_SHOW_DAILY_OFFER = 6;
    /// <summary>
    /// Flips on each GetInitPosition call and starts false, so the first button slides in from
    /// -400, the next from 400, and so on.
    /// </summary>
    bool isLeft;


    const string IS_LIKED = "incentive_is_liked";

    const string DAILY_RATE_TIME = "DAILY_RATE_TIME";
    const int MAX_HOURS_TO_SHOW_DAILY_RATE = 4;
    const string ALREADY_RATED = "ALREADY_RATED";
    /// <summary>
    /// Static and not saved, so it restarts at 0 on each launch and the first check of a session
    /// always returns false.
    /// </summary>
    static int RATE_SHOW_COUNT = 0;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Does nothing when UIGameOver.Instance is null. All three boxes are turned off first, so only
    /// offers whose condition holds now are shown.
    /// </summary>
    public void CheckOffer()
    {
        if (UIGameOver.Instance != null)
        {
            DisableOfferBoxes();

            if (AdService.IsVideoAvailable())
            {
                AnalyticsService.ReportToFacebook("coin_video_offered_from_gameover");
                UIGameOver.Instance.watchAd.SetActive(true);
                GameObject watchAd = UIGameOver.Instance
                    .watchAd.transform.Find("Button").gameObject;
                watchAd.transform.localPosition = GetInitPosition();
                StartCoroutine(Actions.Move(watchAd, Vect.zero, 0.3f));
            }

            // IsToShowDailyOffer runs first. On a fresh install it saves the current time and
            // returns false, and the first-time flag, still 0, shows the gift instead.
            if (IsToShowDailyOffer()|| IsToShowFirstTimeOffer() )
            {
                AnalyticsService.ReportToFacebook("free_gift_offered");
                UIGameOver.Instance.freeGift.SetActive(true);
                GameObject freeGift = UIGameOver.Instance
                    .freeGift.transform.Find("Button").gameObject;
                freeGift.transform.localPosition = GetInitPosition();
                StartCoroutine(Actions.Move(freeGift, Vect.zero, 0.3f));
            }

            if (PurchaseManager.Instance.IsCharacterAvailable())
            {
                AnalyticsService.ReportToFacebook("character_unlock_offered");
                UIGameOver.Instance.unlockItem.SetActive(true);
                GameObject unlockItem = UIGameOver.Instance
                    .unlockItem.transform.Find("Button").gameObject;
                unlockItem.transform.localPosition = GetInitPosition();
                StartCoroutine(Actions.Move(unlockItem, Vect.zero, 0.3f));
            }
        }
    }

    /// <summary>
    /// Trace: isLeft false gives -400 and sets it true; the next call gives 400 and sets it false.
    /// </summary>
    Vector3 GetInitPosition()
    {
        if (isLeft)
        {
            isLeft = false;
            return new Vector3(400, 0, 0);
        }
        else
        {
            isLeft = true;
            return new Vector3(-400, 0, 0);
        }
    }

    void DisableOfferBoxes()
    {
        UIGameOver.Instance.freeGift.SetActive(false);
        UIGameOver.Instance.watchAd.SetActive(false);
        UIGameOver.Instance.unlockItem.SetActive(false);
    }

    /// <summary>
    /// True for any score that is a multiple of 10, including 0: for example 20 gives true and 25
    /// gives false.
    /// </summary>
    public static bool IsToGiveStar()
    {
        return ScoreManager.score % 10 == 0;
    }

    public void ShowCoinGetEffect()
    {
    }

    private bool IsToShowFirstTimeOffer()
    {
        // GetInt returns 0 for a missing key, so this stays true until SetFlagToFirstTimeOffer
        // stores 1.
        return PlayerPrefs.GetInt(FIRST_TIME_OFFER) == 0;
    }

    public static void SetFlagToFirstTimeOffer()
    {
       PlayerPrefs.SetInt(FIRST_TIME_OFFER, 1);
    }

    /// <summary>
    /// The first call only records the current time and returns false. The timer is not reset here;
    /// it restarts when the gift is opened. Example: saved at 09:00, a check at 14:59 (5.98 h)
    /// gives false and one at 15:00 gives true.
    /// </summary>
    private bool IsToShowDailyOffer()
    {
        string time = PlayerPrefs.GetString(DAILY_OFFER_TIME);
        if(time==string.Empty)
        {
            SaveCurrentTime();
        }
        else
        {
            var oldTime = GetTime(time);
            var currentTime = DateTime.Now;
            var result = currentTime - oldTime;
            if (result.TotalHours >= MAX_HOURS_TO_SHOW_DAILY_OFFER)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Expects six underscore-separated integers in year, month, day, hour, minute, second order,
    /// as written by SaveCurrentTime. A malformed string makes int.Parse or the DateTime
    /// constructor throw.
    /// </summary>
    private DateTime GetTime(string timeString)
    {
        var parts = timeString.Split('_');

        return new DateTime(
            int.Parse(parts[0]),
            int.Parse(parts[1]),
            int.Parse(parts[2]),
            int.Parse(parts[3]),
            int.Parse(parts[4]),
            int.Parse(parts[5]));
    }

    public static void SaveCurrentTime(string key= DAILY_OFFER_TIME)
    {
        // Parts are not zero-padded, so 9:03:08 is stored as 9_3_8, which GetTime's Split and
        // int.Parse still read correctly.
        var time = DateTime.Now.Year + "_"
                           + DateTime.Now.Month + "_"
                           + DateTime.Now.Day + "_"
                           + DateTime.Now.Hour + "_"
                           + DateTime.Now.Minute + "_"
                           + DateTime.Now.Second;
        PlayerPrefs.SetString(key, time);
    }

    public static bool IsFBLiked()
    {
        return PlayerPrefs.GetInt(IS_LIKED) == 1;
    }

    public static void SetFlagToFBLiked()
    {
        PlayerPrefs.SetInt(IS_LIKED, 1);
    }

    /// <summary>
    /// Trace on a fresh install: the first call (count 1) returns false; the second finds no saved
    /// time, saves now and returns false; later calls return true once four hours have passed.
    /// </summary>
    public bool IsToShowDailyRating()
    {
        RATE_SHOW_COUNT++;
        if (RATE_SHOW_COUNT>1 && !IsAlreadyRated())
        {
            string time = PlayerPrefs.GetString(DAILY_RATE_TIME);
            if (time == string.Empty)
            {
                SaveCurrentTime(DAILY_RATE_TIME);
            }
            else
            {
                var oldTime = GetTime(time);
                var currentTime = DateTime.Now;
                var result = currentTime - oldTime;
                if (result.TotalHours >= MAX_HOURS_TO_SHOW_DAILY_RATE)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void ShowRatingPopUp()
    {
        
        // The rate timer restarts before the prompt opens, so answering NO means another four-hour
        // wait before the next prompt.
        SaveCurrentTime(DAILY_RATE_TIME);
        PopUp.Instance.Open(string.Empty, "Enjoying the game? Leave us a review!", "YES", "NO",false, (isSubmitClicked) =>
        {
            SetFlagToRate();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.melvevex.twistyrush");

        }, (isCancelClicked) =>
        {
        });
    }

    bool IsAlreadyRated()
    {
        var value= PlayerPrefs.GetInt(ALREADY_RATED);
        // Any nonzero stored value counts as rated.
        return (value == 0) ? false : true;
    }

    public static void SetFlagToRate()
    {
        PlayerPrefs.SetInt(ALREADY_RATED, 1);
    }
}
