/*
 * Runs the free coin gift screen, hiding the ruby counter while it is enabled. On enable the box
 * drops from 530 units above into place and squashes. Opening it restarts the daily offer timer,
 * marks the first-time offer as used and plays the opening animation. One second later it credits
 * a random value from giftvalues as virtual currency and shows the amount. isToClose blocks a
 * second opening while the sequence runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class UIFreeGift : MonoBehaviour
{
    public static UIFreeGift Instance;
    public GameObject backButton;
    public GameObject tutorial;
    public GameObject UIGiftBox;
    public GameObject UIGiftBoxHolder;
    public Text UIGiftValue;
    public ParticleSystem coinParticleSystem;
    public Animator UIGiftBoxAnimator;
    public Animator UIGiftValueAnimator;
    
    bool isToClose = true;
    /// <summary>
    /// Both entries are 20, so every gift is 20 coins whichever index is drawn.
    /// </summary>
    int[] giftvalues = new int[] { 20,20 };
    void OnEnable()
    {
        Instance = this;
        StartCoroutine(ShowGiftBox());
        ScoreManager.Instance.rubyParent.SetActive(false);
    }
    void OnDisable()
    {
        Instance = null;
        ScoreManager.Instance.rubyParent.SetActive(true);
    }

    IEnumerator ShowGiftBox()
    {
        UIGiftBox.SetActive(true);
        UIGiftValue.gameObject.SetActive(false);
        UIGiftBoxHolder.transform.localPosition = new Vector2(0, 530);
        StartCoroutine(Actions.Move(UIGiftBoxHolder, Vector3.zero, 0.2f));
        yield return new WaitForSeconds(0.17f);
        yield return StartCoroutine(Actions.ZoomTo(UIGiftBoxHolder, new Vector2(1f, 0.75f), 0.1f));
        yield return StartCoroutine(Actions.ZoomTo(UIGiftBoxHolder, new Vector2(1f, 1f), 0.1f));
    }

    public void OpenGiftBox()
    {

        if (isToClose)
            StartCoroutine(StartToOpen());
    }

    IEnumerator StartToOpen()
    {
        // The literal matches the key IncentiveService reads for the daily offer, so the six-hour
        // wait starts again from now.
        IncentiveService.SaveCurrentTime("DAILY_OFFER_TIME");
        IncentiveService.SetFlagToFirstTimeOffer();
        isToClose = false;
        tutorial.SetActive(false);
        backButton.SetActive(false);
        UIGiftBoxAnimator.SetTrigger("triggerToOpen");
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        UIGiftBox.SetActive(false);
        GetRandomGiftValue();
        UIGiftValue.gameObject.SetActive(true);
        coinParticleSystem.Play();
        backButton.SetActive(true);
        isToClose = true;
    }

    private void GetRandomGiftValue()
    {
        // Range with int arguments excludes the upper bound, so the index is 0 or 1 here and
        // always within the array.
        var value = giftvalues[UnityEngine.Random.Range(0, giftvalues.Length)];
        StoreManager.GiveProduct("VIRTUAL_CURRENCY", value);
        UIGiftValue.text = value.ToString();
    }

    public void Back()
    {
        if (isToClose)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.button);
           
        }
    }
}
