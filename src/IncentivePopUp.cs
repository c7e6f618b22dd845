/*
 * Runs one modal pop-up canvas that holds a message box and a coin box. Open and OpenCoinPopUp
 * turn the canvas on, fade the backing panel to 0.7 alpha and grow the chosen box from zero scale
 * to 1.1 and back to 1. Close and Cancel play the reverse, then hide the canvas. The callback
 * given to Open is kept in isSubmitClicked and is called with true by ButtonAction or Cancel, or
 * by Close only when it is passed in. isOpen turns true once the opening overshoot ends and false
 * once closing ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IncentivePopUp : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake up becomes Instance and has its canvas hidden.
    /// </summary>
    public static IncentivePopUp Instance;
    public Canvas canvas;
    public Image panel;
    public GameObject popUpBox;
    public GameObject coinPopUpBox;
    public Text buttonTextValue;
    public GameObject characterHolder;
    public GameObject watchAd;
    public Text details;
    public GameObject showedCharacter;

    bool isOpen = false;
    bool cancelAnimation = false;
    Action<bool> isSubmitClicked;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            canvas.gameObject.SetActive(false);
            // Open and OpenCoinPopUp read Camera.main again each time, so the canvas uses whatever
            // camera is tagged main at that moment.
            canvas.worldCamera = Camera.main;
        }
    }

   
    /// <summary>
    /// Open resets the holder off and the text on before calling this, so asking for the holder
    /// always replaces the text.
    /// </summary>
    public void ActiveCharacterHolder()
    {
        characterHolder.SetActive(true);
        details.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each call replaces the stored callback, even with null. An empty buttonTextValue leaves the
    /// label from an earlier call in place.
    /// </summary>
    public void Open(string details ="",string buttonTextValue = "",bool isToActiveCharacterHolder= false,  Action<bool> isButtonClicked = null )
    {
        canvas.worldCamera = Camera.main;
        SoundManager.Instance.PlaySound(SoundManager.Instance.popUp);
        isSubmitClicked  =isButtonClicked;
        this.details.text = details;
        cancelAnimation = cancelAnimation;
        characterHolder.SetActive(false);
        this.details.gameObject.SetActive(true);
        if (isToActiveCharacterHolder)
        {
            ActiveCharacterHolder();
        }
        if (buttonTextValue != string.Empty)
        {
            this.buttonTextValue.text = buttonTextValue;
        }
        StartCoroutine(StartToOpen());
    }

    /// <summary>
    /// Text and callback are left as they are. Close always shrinks popUpBox, so the coin box has
    /// to be closed through Cancel(true).
    /// </summary>
    public void OpenCoinPopUp()
    {
        canvas.worldCamera = Camera.main;
        StartCoroutine(StartToOpen(true));
    }

    /// <summary>
    /// Jumps straight to the opened end state: canvas on, panel at 0.7 alpha, box at scale 1, with
    /// no coroutine.
    /// </summary>
    void OpenWithoutAnimation()
    {
        canvas.gameObject.SetActive(true);
        Color c = panel.color;
        c.a = 0.7f;
        panel.color = c;
        popUpBox.gameObject.transform.localScale = Vector2.one;
        isOpen = true;

    }

    /// <summary>
    /// Only the callback passed here runs after closing; the one stored by Open is not used.
    /// </summary>
    public void Close(Action<bool> isClicked=null)
    {
        
            StartCoroutine(StartToClose(isClicked));
    }
    public void Cancel( bool isCoinPopUp = false)
    {
       StartCoroutine(StartToClose(isSubmitClicked, isCoinPopUp));
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    /// <summary>
    /// With cancelAnimation set, the callback fires before the closing animation starts. Otherwise
    /// it fires after the box has shrunk and the canvas is hidden.
    /// </summary>
    public void ButtonAction()
    {
        if (cancelAnimation)
        {
            isSubmitClicked(true);
            Close();
        }else
        {
            Close(isSubmitClicked);
        }
        
    }

    IEnumerator StartToOpen(bool isCoinPopUp= false)
    {
        
        canvas.gameObject.SetActive(true);
        FadePanel(0.7f);
        // Both boxes go to zero scale first, so whichever box is activated below starts its zoom
        // from nothing.
        popUpBox.gameObject.transform.localScale = Vector2.zero;
        coinPopUpBox.gameObject.transform.localScale = Vector2.zero;
        if (isCoinPopUp)
        {
            
            popUpBox.SetActive(false);
            coinPopUpBox.SetActive(true);
            if (AdService.IsVideoAvailable())
            {
                watchAd.SetActive(true);
            }
            else
            {
                watchAd.SetActive(false);
            }
            // Waits for the 0.2 s overshoot to 1.1, then starts the 0.2 s settle to 1 without
            // waiting. isOpen is set while the settle is still running.
            yield return StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector3(1f, 1f, 1f), 0.2f));

        }
        else
        {
            popUpBox.SetActive(true);
            coinPopUpBox.SetActive(false);
            yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            StartCoroutine(Actions.ZoomTo(popUpBox, new Vector3(1f, 1f, 1f), 0.2f));
        }
        isOpen = true;

    }

    IEnumerator StartToClose(Action<bool> isClicked, bool isCoinPopUp=false)
    {
        // The fade runs alongside the zoom. The overshoot and shrink together take 0.4 s, and only
        // then is the canvas hidden and the callback called.
        FadePanel(0f);
        if (isCoinPopUp)
        {
            yield return StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            yield return StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector2(0, 0), 0.2f));
        }
        else
        {
            yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(0, 0), 0.2f));
        }
        
        canvas.gameObject.SetActive(false);
        isOpen = false;
        if( isClicked != null)
        {
            isClicked(true);
            
        }
        // A Unity object tests false when it is null or destroyed, so this skips a missing
        // character.
        if (showedCharacter)
        {
            Destroy(showedCharacter);
        }
    }

    void FadePanel(float alpha)
    {
        // For a target of 1 the panel first goes fully transparent so the fade starts at 0. Any
        // other target fades over 0.2 s from the current alpha.
        if (alpha == 1)
        {
            Color c = panel.color;
            c.a = 0;
            panel.color = c;
        }
        StartCoroutine(Actions.FadeTo(panel, alpha, 0.2f));
    }

}
