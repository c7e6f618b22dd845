/*
 * Revive countdown. Each time the object is enabled, a fill starts at 1 and drains to 0 over about
 * 5 seconds on the popup's slice image, after which the popup is cancelled. Revive resumes the
 * game.
 */
using UnityEngine;

public class UIRevive : MonoBehaviour
{
    /// <summary>
    /// Holds the remaining fraction of the countdown, starting at 1.
    /// </summary>
    private float deltaTime = 1;

    void OnEnable()
    {
        deltaTime = 1;
    }

    void Update()
    {
        if(deltaTime > 0)
        {
            // Subtracting deltaTime/5 each frame empties the fill in 5 s; at 60 fps each frame
            // removes about 0.0033.
            deltaTime -= Time.deltaTime / 5;
            PopUp.Instance.reviveSliceImage.fillAmount = deltaTime;
        }
        else
        {
            // Once the fill reaches 0, Cancel is called every frame for as long as this object
            // stays active.
            PopUp.Instance.Cancel();
        }
    }

    public void Revive()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        GameManager.Instance.DoResume();
    }

    public void Close()
    {
    }
}
