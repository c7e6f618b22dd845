/*
 * Writes the current and best scores into the gameplay screen's text fields through a static
 * instance. Each update returns the Text it changed, which ScoreManager uses for its pulse
 * animation, or null when no gameplay screen exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayScore : MonoBehaviour
{
    public static UIGamePlayScore Instance;

    public Text currentScoreText;
    public Text bestScoreText;



    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    #endregion

    #region Public Methods
    public static Text UpdateCurrentScore(int score)
    {
        if (Instance != null)
        {
            Instance.currentScoreText.text = score.ToString();
            return Instance.currentScoreText;
        }
        return null;
        
    }

    public static Text UpdateBestScore(int score)
    {
        if (Instance != null)
        {
            // Unlike the game-over view, this shows the best score as a bare number.
            Instance.bestScoreText.text = score.ToString();
            return Instance.bestScoreText;
        }

        return null;
    }
    #endregion
}
