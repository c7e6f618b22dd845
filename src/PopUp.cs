/*
 * Shows a modal dialog with optional submit and cancel buttons, or a separate revive dialog, over
 * a dimmed panel on its own canvas. Open and OpenRevivePopUp store the two callbacks, and Submit
 * and Cancel later pass them to Close, so the callbacks from the last open call are the ones that
 * run. On the animated path the box zooms in and out while the panel fades. isOpen turns true only
 * once the zoom-in overshoot has finished, and false only once the closing zoom has ended.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public static PopUp Instance;

    #region Public Fields
    public Canvas canvas;
    public Image panel;
    public GameObject popUpBox;

    public GameObject revivePopUp;
    public Image reviveSliceImage;


    public GameObject submit;
    public GameObject cancel;

    public Text submitTextValue;
    public Text cancelTextValue;
    public Text details;
    #endregion

    #region Private Fields
    /// <summary>
    /// Read by IsOpen; it stays false while the opening animation is still running.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// Kept from the last Open call; Submit uses it to decide when the submit callback runs.
    /// </summary>
    private bool cancelAnimation;

    private Action<bool> isSubmitClicked;
    private Action<bool> isCancelClicked;

    #endregion

    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // The canvas starts hidden until a dialog is opened.
            canvas.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The revive dialog opens at once, without sound or animation, and hides the normal box.
    /// </summary>
    public void OpenRevivePopUp(Action<bool> isSubmitClicked = null, Action<bool> isCancelClicked = null)
    {
        popUpBox.SetActive(false);
        canvas.gameObject.SetActive(true);
        revivePopUp.SetActive(true);
        this.isSubmitClicked = isSubmitClicked;
        this.isCancelClicked = isCancelClicked;

        isOpen = true;
    }

    public void Open(string title = "", string details = "", string submitTextValue = "", string cancelTextValue = "", bool cancelAnimation = false,
        Action<bool> isSubmitClicked = null, Action<bool> isCancelClicked = null)
    {
        revivePopUp.SetActive(false);
        popUpBox.SetActive(true);
     
        SoundManager.Instance.PlaySound(SoundManager.Instance.popUp);
        this.isSubmitClicked = isSubmitClicked;
        this.isCancelClicked = isCancelClicked;
        this.details.text = details;


        this.cancelAnimation = cancelAnimation;

        submit.SetActive(false);
        cancel.SetActive(false);

        // A button shows only when its label is non-empty, so passing string.Empty for the submit
        // text gives a dialog with only the cancel button, such as an OK dialog.
        if (submitTextValue != string.Empty)
        {
            this.submitTextValue.text = submitTextValue;
            submit.SetActive(true);
        }

        if (cancelTextValue != string.Empty)
        {
            this.cancelTextValue.text = cancelTextValue;
            cancel.SetActive(true);
        }

        if (cancelAnimation)
            OpenWithoutAnimation();
        else
            StartCoroutine(StartToOpen());
    }

    void OpenWithoutAnimation()
    {
        canvas.gameObject.SetActive(true);

        var color = panel.color;
        // This is the same dim level that the animated path fades to.
        color.a = 0.7f;
        panel.color = color;

        popUpBox.gameObject.transform.localScale = Vector2.one;

        isOpen = true;
    }

    public void Close(Action<bool> isClicked = null)
    {
        // The revive dialog closes instantly and runs the callback straight away; the normal box
        // goes through the closing animation before its callback runs.
        if(revivePopUp.activeSelf)
        {
            revivePopUp.SetActive(false);
            canvas.gameObject.SetActive(false);

            isOpen = false;
           

            if (isClicked != null)
                isClicked(true);
          

            return;
        }
        

        StartCoroutine(StartToClose(isClicked));
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    public void Submit()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        // Without animation, the submit callback runs before the dialog closes and Close gets no
        // callback, so the callback runs once; otherwise it runs after the closing animation.
        if (cancelAnimation)
        {
            if (this.isSubmitClicked != null)
                this.isSubmitClicked(true);
            Close();
            return;
        }

        Close(this.isSubmitClicked);
    }

    public void Cancel()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Close(isCancelClicked);
    }
    #endregion

    #region Private Methods
    IEnumerator StartToOpen()
    {
        canvas.gameObject.SetActive(true);

        FadePanel(0.7f);

        popUpBox.gameObject.transform.localScale = Vector2.zero;
        // The box zooms from zero to 1.1 in 0.2 s, then settles back to 1 over another 0.2 s
        // without waiting for that second step to finish.
        yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f,1.1f), 0.2f));
        StartCoroutine(Actions.ZoomTo(popUpBox,Vector2.one,0.2f));
        isOpen = true;
    }


    IEnumerator StartToClose(Action<bool> isClicked)
    {

        // The panel fade runs alongside the zoom rather than before it.
        FadePanel(0f);

        // The box grows to 1.1 and then shrinks to zero, 0.2 s each, before the canvas is hidden.
        yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f,1.1f), 0.2f));
        yield return StartCoroutine(Actions.ZoomTo(popUpBox, Vector2.zero, 0.2f));

        canvas.gameObject.SetActive(false);
        isOpen = false;

        if (isClicked != null)
            isClicked(true);
    }

    void FadePanel(float alpha)
    {
        // For a fade to full opacity, the panel first drops to transparent so the fade starts from
        // zero.
        if (alpha == 1)
        {
            Color tempColor = panel.color;
            tempColor.a = 0f;
            panel.color = tempColor;
        }

        StartCoroutine(Actions.FadeTo(panel, alpha, 0.2f));
    }
    
    #endregion






}
