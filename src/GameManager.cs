using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Instance of GameManager. Other classes call this to call functions of the GameManager
    public static GameManager Instance;

	void Awake()
    {
        // If No GameManager is present in the scene
        if (Instance == null)
        {
            // Keep Current GameManager
            Instance = this;
        }
    }

	void Start() {
        AnalyticsService.ReportToFacebook("menu_scene");

        DoReset();
	}

    // To Start the game play or Play again after Game Over
    public void DoPlay(bool isToMove = true)
    {
        GlobalData.isInGamePlay = true;

        Controllers.self.playerController.isToMove = isToMove;

        UI.Instance.Show(UI.Instance.gamePlayPrefab, true, false);
        AnalyticsService.ReportToFacebook("game_play_scene");
    }

    public void DoGameOver()
    {
        GlobalData.isGameOver = true;
        GlobalData.isInGamePlay = false;
        GlobalData.isToSwitch = false;

        SoundManager.Instance.StopBG();

        UI.Instance.Show(UI.Instance.gameOverPrefab, false, true);
        AnalyticsService.ReportToFacebook("game_over_scene");
    }
    
    public void DoReset()
    {
        GlobalData.isToFallBall = false;
        GlobalData.isToSwitch = false;
        GlobalData.isScoredFirst = false;
        GlobalData.isToShowGameOverUI = false;

        if (!SoundManager.Instance.bg.isPlaying)
        {
            SoundManager.Instance.bg.pitch = 1;
            SoundManager.Instance.PlaySound(SoundManager.Instance.bg);
        }

        SoundManager.Instance.index = 0;

        GlobalData.isInGamePlay = false;
        GlobalData.isGameOver = false;
        GlobalData.isInPurchasePage = false;

        //Go to gameplay instead of home page when revive was taken. No score reset.
        if (GlobalData.isReviveTaken)
        {
            DoPlay(false);
        }
        else
        {
            ScoreManager.Instance.ResetScore();
        }
    }

    public void DoPause()
    {
       
    }

    public void DoReplay()
    {
        Navigation.Instance.LoadScene(0, true);
        ScoreManager.Instance.HideBestScoreCelebration();
    }

    public void DoResume()
    {
        AnalyticsService.Report("revival_scene");
        GlobalData.isReviveTaken = true;

        GlobalData.isInPause = false;
        Time.timeScale = 1;
        Navigation.Instance.LoadScene(0, true);
    }
}

public class GlobalData
{
    // Use to track if the game is in gameplay.
    public static bool isInGamePlay;

    // Use to detect switching.
    public static bool isToSwitch;

    // Use to detect Game Over.
    public static bool isGameOver;

    // Use to track Pause Menu.
    public static bool isInPause;

    // Track Revive taking.
    public static bool isReviveTaken;

    // Track game over caused by timeout.
    public static bool isTimeOut;

    // Track if Game Over happens.
    public static bool isToShowGameOverUI;

    //Use to detect if character has fall
    public static bool isToFallBall;

    //Track if Purchase page is opened.
    public static bool isInPurchasePage;

    //Track if user has scored before.
    public static bool isScoredFirst;
}
