/*
 * Purchase page. On start it has PurchaseManager lay out the items on its canvas and turns the
 * not-enough animator off. On enable it reports the page view and refreshes the balance. The
 * static helpers touch the page only when an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPurchase : MonoBehaviour
{
    public static UIPurchase Instance;

    public Canvas canvas;
    public Text currency;
    public Animator notEnoughVCAnim;

    int shakeStateHash;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        PurchaseManager.Instance.ViewItems(canvas);
        // The animator stays disabled until NotEnoughVC enables it and plays the NotEnoughVC
        // state.
        notEnoughVCAnim.enabled = false;
        shakeStateHash = Animator.StringToHash("NotEnoughVC");
    }

    public void OnUIDisabling(Action<bool> isFinished) {
        isFinished (true);
    }

    /// <summary>
    /// On the first activation this runs before Start, so the balance is shown before the items are
    /// laid out.
    /// </summary>
    void OnEnable()
    {
        AnalyticsService.ReportToFacebook("purchase_scene");
       UpdateCurrencyInfo();
    }

    public static void UpdateCurrencyInfo()
    {
        if (Instance != null)
        {
            Instance.currency.text = StoreManager.GetBalance("VIRTUAL_CURRENCY").ToString();
        }

        // ScoreManager.currentRuby is synced even when no purchase page exists.
        ScoreManager.currentRuby = StoreManager.GetBalance("VIRTUAL_CURRENCY");
    }

    public static void NotEnoughVC()
    {
        if (Instance != null)
        {
            Instance.notEnoughVCAnim.enabled = true;
            Instance.notEnoughVCAnim.Play(Animator.StringToHash("NotEnoughVC"));
            SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughVC);
            // Besides the shake and the sound, this also opens the coin popup.
            IncentivePopUp.Instance.OpenCoinPopUp();
        }
    }

    public static void DisableAdButton()
    {
        if(Instance != null && StoreManager.IsPurchasedRemoveAd())
        {
        }
    }
}
