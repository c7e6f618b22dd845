/*
 * Game-over screen that, on start, either offers a revive video or goes straight to the result
 * menu. The menu saves and shows the scores, may show a rating prompt or a full-screen ad, and
 * slides its panels in. The revive offer appears only when no revive was taken this run, ads are
 * not removed and a video is available. Submitting it starts the revival video, while closing it
 * leads to the menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIGameOver : MonoBehaviour
{
    public static UIGameOver Instance;

    public GameObject top;
    public GameObject bottom;
    public GameObject watchAd;
    public GameObject freeGift;
    public GameObject unlockItem;
    public GameObject highScoreLabel;
    public HorizontalLayoutGroup incentiveHorizontalGroup;

    public float WaitSeconds = 0.5f;

    void Awake()
    {
        // Only the first instance registers; a later copy leaves Instance unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private IEnumerator Start()
    {
        if
        (
            !GlobalData.isReviveTaken && 
            !StoreManager.IsPurchasedRemoveAd() && 
            AdService.IsVideoAvailable()
        )
        {
            yield return Wait.pointTwo;
            PopUp.Instance.OpenRevivePopUp(
                delegate(bool isSubmit) {
                   AdService.Instance.ShowVideoAd(VideoType.REVIVAL);
                }, 
                delegate(bool isClosed) {
                    StartCoroutine(ShowGameOverMenu());
                }
            );
        }else
        {
            StartCoroutine(ShowGameOverMenu());
        }

        // The flag is cleared as soon as the branch is chosen, so an earlier revive suppresses
        // only this one offer.
        GlobalData.isReviveTaken = false;
        yield return null;
    }

    private IEnumerator ShowGameOverMenu()
    {
        GlobalData.isToShowGameOverUI = true;

        // The best score is saved with a callback that ignores the celebrate flag. The labels are
        // set after SetBestScore returns, so the best label reads the value at that point.
        ScoreManager.Instance.SetBestScore(delegate (bool isToCelebrate)
        {
        });

        UIGameOverScore.UpdateCurrentScore(ScoreManager.score);
        UIGameOverScore.UpdateBestScore(ScoreManager.Instance.GetBestScore());

        yield return new WaitForSeconds(WaitSeconds);

        // The rating prompt and the full-screen ad exclude each other: the ad check runs only when
        // no rating prompt is due.
        if (IncentiveService.Instance.IsToShowDailyRating())
        {
            IncentiveService.Instance.ShowRatingPopUp();
        }else
        {
            AdService.Instance.CheckToShowFullScreenAd();
        }
       
        // end game stuffs...
        UIGamePlayScore.Instance.currentScoreText.gameObject.SetActive(false);

        StartCoroutine(Actions.Move(top, Vect.zero, 0.2f));

        // The sound plays here only if the player is still active; an obstacle hit has already
        // played it and deactivated the player.
        if(Controllers.self.playerController.playerView.gameObject.activeSelf == true)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver);
        }

        GlobalData.isToFallBall = true;
        yield return StartCoroutine(Actions.Move(bottom, Vect.zero, 0.2f));

        // Hides the ruby popup that PlayerView can leave visible when the player is deactivated.
        if (UIGamePlay.Instance != null)
        {
            UIGamePlay.Instance.ruby.gameObject.SetActive(false);
        }

        IncentiveService.Instance.CheckOffer();
    }

    /// <summary>
    /// Reports finished at once, with no hide animation.
    /// </summary>
    public void OnUIDisabling(Action<bool> isFinished)
    {
        isFinished(true);   
    }

}
