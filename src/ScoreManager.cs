/*
 * Keeps the run's score in a static field, pushes each increase to the gameplay score text with a
 * small pulse, and checks the score against achievement thresholds. The best score lives in
 * PlayerPrefs. SetBestScore compares the score against it, saves and reports a new best, and
 * celebrates only when the score is above 5.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    #region Public Fields
    public static ScoreManager Instance;
    public static int currentRuby;
    public static bool isCelebrated = false;

    /// <summary>
    /// Starts at 1, but ResetScore sets it to 0; SocialService reads this field directly for its
    /// achievement lookups.
    /// </summary>
    public static int score = 1;
    public GameObject rubyParent;
    public Text UIGamePlayRuby;
    public ParticleSystem celebrations;
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start() { }
    #endregion

    #region Public Methods
    public void IncreaseScore()
    {
        // The new value is used for the achievement check; for example, going from 49 to 50
        // unlocks the entry keyed 50.
        score++;
        UIGamePlayScore.UpdateCurrentScore(score);

        SocialService.Instance.UnlockAchievement();

        StartCoroutine(IncreasingScore());
    }

    IEnumerator IncreasingScore()
    {
        // Called again only to get the Text to animate; it returns null when no gameplay score
        // view exists, and then nothing animates.
        Text t = UIGamePlayScore.UpdateCurrentScore(score);

        if (t != null)
        {
            yield return StartCoroutine(Actions.ZoomTo(t.gameObject, new Vector2(1.1f, 1.1f), 0.1f));
            yield return StartCoroutine(Actions.ZoomTo(t.gameObject, Vector2.one, 0.1f));
        }
        else
            yield return null;
    }

    IEnumerator CelebrateBestScore()
    {
        isCelebrated = true;
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        yield return new WaitForSeconds(4f);
        StopCelebration();
    }

    public void StopCelebration()
    {
    }

    public void SetBestScore(System.Action<bool> isToCelebrate)
    {
        // A best score that was never saved reads as 0, so any positive score counts as a first
        // best.
        if (GetBestScore() < score)
        {
            SocialService.SetScore(score);
            PlayerPrefs.SetInt(CONSTANT.BEST_SCORE_KEY, score);

            // A new best of 5 or less, such as 4, is saved and reported without a celebration; the
            // callback is only ever invoked with true.
            if (score > 5)
            {
                UIGameOver.Instance.highScoreLabel.SetActive(true);
                celebrations.gameObject.SetActive(true);
                celebrations.Play();
                isToCelebrate(true);
            }
        }
    }

    public void ShowBestScoreCelebration()
    {
    }

    public void HideBestScoreCelebration()
    {
    }

    IEnumerator HideCelebration()
    {
        yield return null;
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(CONSTANT.BEST_SCORE_KEY);
    }

    public void SetScoreToGameOverUI()
    {
    }

    public void ResetScore()
    {
        score = 0;
    }
    #endregion
}
