/*
 * In-game HUD. On start it shows the current score and the virtual currency balance, slides the
 * ruby holder into place over 0.2 s and then sets GlobalData.isToSwitch.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : MonoBehaviour
{
    public static UIGamePlay Instance;

    public GameObject scoreHolder;
    public GameObject rubyHolder;
    public Text ruby;

    void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
	}

    private IEnumerator Start()
    {
        UIGamePlayScore.UpdateCurrentScore(ScoreManager.score);
        UIGamePlayCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));

        // The move is awaited, so isToSwitch becomes true only after the slide finishes.
        yield return StartCoroutine(Actions.Move(rubyHolder, Vect.zero, 0.2f));
        GlobalData.isToSwitch = true;
    }

    public void OnUIDisabling(Action<bool> isFinished)
    {
        // Reports finished at once, so the HUD hides without animation.
        isFinished(true);
    }
}
