/*
 * Main menu page. On start it shows the cross-promotion thumbnail, applies the ad-removal state,
 * syncs the sound icon and slides the top and bottom panels in over 1 s. It also slides the panels
 * out when hidden, swaps the menu buttons with the settings buttons through a guarded animation,
 * and opens the game-mode page with both stored best scores.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMenu : MonoBehaviour
{
    public static UIMenu Instance;
    public static bool isToQuickStart = false;

    public GameObject top;
    public GameObject bottom;
    public GameObject touchPanel;
    public GameObject menuButtons;
    public GameObject settingsMoreButton;
    /// <summary>
    /// True while a settings swap runs; ToggleSettingsButton ignores calls until the coroutine
    /// clears it.
    /// </summary>
    private bool isTogglingSettingsButton;
    public GameObject gameModePage;
    public Text classicBestScore;
    public Text slideBestScore;

    public float WaitSeconds = 0.5f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private IEnumerator Start()
    {

        CrossPromotion.ShowThumbnail();

        AdService.CheckToRemoveAd();

        UISound.UpdateSoundIcon(SoundManager.isSound);

        StartCoroutine(Actions.Move(top, Vect.zero, 1f));
        yield return StartCoroutine(Actions.Move(bottom, Vect.zero, 1f));
    }

    public void OnUIDisabling(Action<bool> isFinished) {
        // After a revive, the menu skips its hide animation and reports done at once.
        if (GlobalData.isReviveTaken) {
            isFinished (true);
            return;
        }

        StartCoroutine (Hiding (delegate(bool done) {
            isFinished (true);
        }));
    }

    /// <summary>
    /// The thumbnail is closed first. Then both panels slide 150 units off screen, the top one up
    /// and the bottom one down; only the bottom move is awaited, and both take 0.2 s, so they end
    /// together.
    /// </summary>
    private IEnumerator Hiding(Action<bool> done) {
        CrossPromotion.CloseThumbnail ();
        
        StartCoroutine(Actions.Move(top, new Vector3(0, 150, 0), 0.2f));
        yield return StartCoroutine(Actions.Move(bottom, new Vector3(0, -150, 0), 0.2f));
            
        done(true);
    }

    /// <summary>
    /// Whether menuButtons is active tells which group is showing. Each group moves in two steps:
    /// an awaited nudge to x -20 or 20, then an unawaited slide to its target. The second group's
    /// nudge therefore overlaps the first group's slide.
    /// </summary>
    private IEnumerator TogglingSettingsButton()
    {
        if (menuButtons.activeSelf)
        {
            settingsMoreButton.SetActive(true);

            Vector3 settingsButtonPos = menuButtons.transform.localPosition;
            settingsButtonPos.x = -20;
            yield return StartCoroutine(Actions.Move(menuButtons, settingsButtonPos, 0.3f));
            settingsButtonPos.x = 600;
            StartCoroutine(Actions.Move(menuButtons, settingsButtonPos, 0.3f));

            Vector3 settingsMoreButtonPos = settingsMoreButton.transform.localPosition;
            settingsMoreButtonPos.x = 20;
            yield return StartCoroutine(Actions.Move(settingsMoreButton, settingsMoreButtonPos, 0.3f));
            settingsMoreButtonPos.x = 0;
            StartCoroutine(Actions.Move(settingsMoreButton, settingsMoreButtonPos, 0.3f));

            // When this runs, the 0.3 s slide of menuButtons to x 600 has had about the length of
            // the awaited 0.3 s nudge, so the buttons hide at roughly the moment that slide ends.
            menuButtons.SetActive(false);

        }
        else
        {
            menuButtons.SetActive(true);

            Vector3 settingsMoreButtonPos = settingsMoreButton.transform.localPosition;
            settingsMoreButtonPos.x = 20;
            yield return StartCoroutine(Actions.Move(settingsMoreButton, settingsMoreButtonPos, 0.3f));
            settingsMoreButtonPos.x = -600;
            StartCoroutine(Actions.Move(settingsMoreButton, settingsMoreButtonPos, 0.3f));

            Vector3 settingsButtonPos = menuButtons.transform.localPosition;
            settingsButtonPos.x = -20;
            yield return StartCoroutine(Actions.Move(menuButtons, settingsButtonPos, 0.3f));
            settingsButtonPos.x = 0;
            StartCoroutine(Actions.Move(menuButtons, settingsButtonPos, 0.3f));

            settingsMoreButton.SetActive(false);

        }

        // The flag is cleared only after both awaited nudges, so a tap during the roughly 0.6 s
        // swap is ignored.
        isTogglingSettingsButton = false;

    }

    public void ToggleSettingsButton()
    {
        if (isTogglingSettingsButton)
        {
            return;
        }

        isTogglingSettingsButton = true;
        StartCoroutine(TogglingSettingsButton());
    }

    public void ShowGameModes()
    {
        // Hides the menu panels and the touch panel so that only the mode page stays up.
        top.SetActive(false);
        bottom.SetActive(false);
        touchPanel.SetActive(false);
        gameModePage.SetActive(true);
        // The classic score reads BEST_SCORE_KEY, and the slide score reads the same key with a 1
        // appended. PlayerPrefs.GetInt returns 0 for a key that was never saved.
        classicBestScore.text = PlayerPrefs.GetInt(CONSTANT.BEST_SCORE_KEY).ToString();
        slideBestScore.text = PlayerPrefs.GetInt("best_score_key1").ToString();

    }

    public void Back()
    {
        // Reloads scene 0 instead of going through Navigation.Back.
        Navigation.Instance.LoadScene(0, true);
    }
}
