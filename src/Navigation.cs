/*
 * Handles the Escape key as a layered back action, and fades a full-screen panel in and out around
 * scene loads. Back checks open pop-ups first, then pairs of UI pages, then gameplay, and offers
 * to quit only when none of these apply, doing one step per press. LoadScene and the load
 * coroutines share the isLoading flag, which blocks new loads until EndLoadingScene clears it.
 * That happens after the fade-out that OnLevelWasLoaded starts when autoHideLoadingPanel is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Navigation : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static Navigation Instance;

    public Canvas canvas;
    public Image panel;

    /// <summary>
    /// True from the start of a load until the fade-out in EndLoadingScene finishes; LoadScene
    /// ignores calls while it is set.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Seconds for each fade of the panel, both in and out.
    /// </summary>
    public float loadingTime = 0.6f;
    public bool autoHideLoadingPanel = true;

    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            Back();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Each branch returns, so one press closes or steps back through one layer at a time, from the
    /// topmost pop-up down to the quit prompt.
    /// </summary>
    public void Back()
    {
        //if incentive popup is open under the popup collapse it
        if (IncentivePopUp.Instance.IsOpen() && PopUp.Instance.IsOpen())
            IncentivePopUp.Instance.Close(null);

        //if popup is open collapse it
        if (PopUp.Instance.IsOpen())
        {
            // Closing a pop-up that was shown during pause resumes the game first.
            if (GlobalData.isInPause)
                GameManager.Instance.DoResume();

            PopUp.Instance.Close(null);

            return;
        }

        if (IncentivePopUp.Instance.IsOpen())
        {
           
            // After the incentive pop-up closes, the item held in currentItemInfo, if any, is
            // selected again.
            IncentivePopUp.Instance.Close((bool isClicked) =>
                {
                    if(PurchaseManager.Instance.currentItemInfo!=null)
                        PurchaseManager.Instance.Select(PurchaseManager.Instance.currentItemInfo, true);
                });

            return;
        }

        // Pages are compared by name because they are instantiated copies renamed to their
        // prefab's name, so a purchase page opened from the menu returns to the menu.
        if (UI.Instance.currentActivePage.name == UI.Instance.purchasePrefab.name && UI.Instance.previousActivePage.name == UI.Instance.menuPrefab.name)
        {
            UI.Instance.Show(UI.Instance.menuPrefab,true,true);
            return;
        }

        // Back goes to the menu's own handling only while the menu's game mode page is showing.
        if(UIMenu.Instance!=null)
        {
            if(UIMenu.Instance.gameModePage.activeSelf)
            {
                UIMenu.Instance.Back();
                return;
            }
        }

        if (UI.Instance.currentActivePage.name == UI.Instance.purchasePrefab.name && UI.Instance.previousActivePage.name == UI.Instance.gameOverPrefab.name)
        {
            UI.Instance.Show(UI.Instance.gameOverPrefab,true,true);
            return;
        }

        //check if in gameplay
        if(GlobalData.isInGamePlay)
        {
            // During play, Escape pauses the game instead of offering to quit.
            GameManager.Instance.DoPause();
            return;
        }
 


        //quit game
        PopUp.Instance.Open(string.Empty, "ARE YOU SURE YOU WANT TO EXIT??", "YES", "NO", false, (bool isSubmitClicked) =>
        {
            // Only the YES callback quits; NO just closes the pop-up.
            Application.Quit();
        }, (bool isCancelClicked) =>
        {

        });
    }

    public void LoadScene(int level, bool isToAnimate = true)
    {
        if (isLoading == true) return;

        if (isToAnimate)
            StartCoroutine(StartLoadingScene(level));
        else
        {
            // The flag is set even without animation, so only the later fade in EndLoadingScene
            // clears it.
            isLoading = true;
            SceneManager.LoadScene(level);
        }
    }

    public void EndLoad()
    {
        StartCoroutine(EndLoadingScene());
    }
    #endregion

    #region Private Methods
    IEnumerator StartLoadingScene(int level)
    {
        isLoading = true;

        // The panel takes the current day or night background colour, but its alpha is set to zero
        // so the fade starts fully transparent.
        var c = Controllers.self.dayNightModeController.IsInDayMode() ? Controllers.self.dayNightModeController.dayBgColor : Controllers.self.dayNightModeController.nightBgColor;

        var color = panel.color;
        color.r = c.r;
        color.g = c.g;
        color.b = c.b;
        color.a = 0f;


        panel.color = color;

        canvas.gameObject.SetActive(true);

        // The scene loads only after the panel reaches full opacity, which takes loadingTime
        // seconds (0.6 by default).
        yield return StartCoroutine(Actions.FadeTo(panel, 1f, loadingTime));

        SceneManager.LoadScene(level);
    }

    IEnumerator EndLoadingScene()
    {
        yield return StartCoroutine(Actions.FadeTo(panel, 0f, loadingTime));
        canvas.gameObject.SetActive(false);

        isLoading = false;
    }
    #endregion


    #region Events
    /// <summary>
    /// With autoHideLoadingPanel off, the panel keeps covering the screen and isLoading stays true
    /// until EndLoad is called.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (autoHideLoadingPanel)
            EndLoad();
    }
    #endregion


}
