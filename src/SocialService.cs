/*
 * Connects the game to Google Play Games through Unity's Social API for sign-in, leaderboard
 * scores and achievements, and shares screenshots. Start activates the platform, signs in again if
 * the saved status allows it, and subscribes to the Android permission events that drive sharing.
 * Share asks for storage permission first; the permission callbacks then call Share again, with or
 * without a new request. The final share captures the screen in a coroutine. Login status is
 * cached in PlayerPrefs, and each report or UI call checks Social.localUser.authenticated.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Services.API;


public class SocialService : MonoBehaviour
{
    public static SocialService Instance;

    #region Consts
    const string IS_LOGGED_IN = "CS_IS_LOGGED_IN";

    /// <summary>
    /// Maps a score value to an achievement id; UnlockAchievement looks up the current score, so
    /// only these exact scores unlock anything.
    /// </summary>
    Dictionary<int, string> ACHIEVEMENT_IDS = new Dictionary<int, string>
    {
        {5,"ACHIEVEMENT_ID_5"},
        {50,"ACHIEVEMENT_ID_50"},
        {75,"ACHIEVEMENT_ID_75"},
        {100,"ACHIEVEMENT_ID_100"},
        {200,"ACHIEVEMENT_ID_200"},
        {500,"ACHIEVEMENT_ID_500"},
        {1000,"ACHIEVEMENT_ID_1000"}
    };

    #endregion

    #region MonoBehaviour
    void Awake()
    {
        Init();
    }

    void Start()
    {
        // Activation has to happen before CheckLogin, which authenticates through
        // Social.localUser.
        GooglePlayGames.PlayGamesPlatform.Activate();

        CheckLogin();

        NativeActivity.OnPermissionGranted += OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce += OnPermissionDeniedOnce;
        NativeActivity.OnPermissionDeniedForever += OnPermissionDeniedForever;
    }

    void OnDestroy()
    {
        // The events are static, so the handlers are removed here to stop a destroyed instance
        // from receiving them.
        NativeActivity.OnPermissionGranted -= OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce -= OnPermissionDeniedOnce;
        NativeActivity.OnPermissionDeniedForever -= OnPermissionDeniedForever;
    }

    void OnPermissionGranted(string permission)
    {
        this.Share(false);
    }

    void OnPermissionDeniedOnce(string permission)
    {
        // ACCEPT asks for the permission again; SHARE ANYWAY shares without it.
        PopUp.Instance.Open(string.Empty, "TO SHARE SCREENSHOT WE NEED READ AND WRITE PERMISSION!", "ACCEPT", "SHARE ANYWAY", false, (bool isSubmitClicked) =>
        {
            Share(true);

        }, (bool isCancelClicked) =>
        {
            Share(false);
        });
    }

    void OnPermissionDeniedForever(string permission)
    {
        this.Share(false);
    }

    #endregion

    #region Init
    void Init()
    {
        if (Instance == null)
            Instance = this;
    }
    #endregion

    #region Public Methods
    public void UnlockAchievement()
    {
        // For example, a score of 75 unlocks the entry for 75, while 76 finds no key and does
        // nothing.
        if (ACHIEVEMENT_IDS.ContainsKey(ScoreManager.score))
            UnlockAchievement(ACHIEVEMENT_IDS[ScoreManager.score]);
    }

    public static void ShareOnFacebook(Action<bool> success)
    {
        
    }

    public static void InviteOnFacebook(Action<bool> success)
    {
      

    }

    void CheckLogin()
    {
        if (IsAlreadyLoggedIn())
        {
            Login((bool success) =>
            {
               
            });
        }
    }

    public static void Login(Action<bool> success)
    {
        // When the user is already authenticated, the callback gets true at once, with no new
        // sign-in.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool done) =>
            {
                if (done)
                {
                    // After a successful sign-in the stored best score is sent to the leaderboard,
                    // so a best reached while signed out still gets there.
                    SetLoginStatus(true);
                    success(true);
                    SetScore(ScoreManager.Instance.GetBestScore());
                }
                else
                {
                    SetLoginStatus(false);
                    success(false);
                }
            });
        }
        else
            success(true);
    }

    public static void UnlockAchievement(string id)
    {
        if (Social.localUser.authenticated)
        { 
            // Progress 100 reports the achievement as complete; nothing is sent while signed out.
            Social.ReportProgress(id, 100, (bool success) =>
            {

            });
        }
    }

    public static void SetScore(int score)
    {
        string leaderboardId = "LEADERBOARD_ID";

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboardId, (bool success) =>
            {

            });
        }
    }

    public static void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Login((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    // With an empty submit label, only the OK button shows.
                    PopUp.Instance.Open(string.Empty, "THERE WAS A PROBLEM CONNECTING TO NETWORK!", string.Empty, "OK", false, (bool isSubmitClicked) =>
                    {

                    }, (bool isCancelClicked) =>
                    {

                    });
                }
            });
        }
    }

    public static void ShowAchievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Login(success =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    PopUp.Instance.Open(string.Empty, "THERE WAS A PROBLEM CONNECTING TO NETWORK!", string.Empty, "OK", false, (bool isSubmitClicked) =>
                    {

                    }, (bool isCancelClicked) =>
                    {

                    });
                }
            });
        }
    }

    public static void LogOut()
    {
        SetLoginStatus(false);
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }
    #endregion

    #region Private Methods
    static bool IsAlreadyLoggedIn()
    {
        // The status is stored with 0 meaning logged in and 1 logged out, so a key never written
        // reads as logged in, and Start tries to sign in on the first launch.
        return PlayerPrefs.GetInt(IS_LOGGED_IN) == 0 ? true : false;
    }

    static void SetLoginStatus(bool loggedIn)
    {
        PlayerPrefs.SetInt(IS_LOGGED_IN, loggedIn ? 0 : 1);
    }

    static bool IsAchievementAlreadyUnlocked(string id)
    {
        return PlayerPrefs.GetInt(id) == 1 ? true : false;
    }
    #endregion


    #region Share Function
    public void Share(bool requestPermission = true)
    {
        // If the permission is missing, only the request is sent. Sharing resumes from the
        // permission callbacks, which pass false so the request is not repeated.
        if (requestPermission && !NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            NativeActivity.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
        else
        {
            Share("#MelvevexGame", "Hey!! Download this awesome game now!! #MelvevexGame");
        }
    }

    public void Share(string title, string message)
    {
        StartCoroutine(Sharing(title, message));
    }

    IEnumerator Sharing(string title,string message)
    {
        // The pixels are read after the frame finishes rendering, so the capture holds the whole
        // frame.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // Creates a full-screen RGB texture without mipmaps; Apply uploads the pixels that were
        // read before the texture is handed to ShareImage and then destroyed.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        ShareAPI.ShareImage(title, message, tex);
        Destroy(tex);
    }
    #endregion
}
