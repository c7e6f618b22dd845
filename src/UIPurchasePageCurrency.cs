/*
 * Balance label for the purchase page, driven through static methods that set the text or fire the
 * triggerNotEnoughRuby animator trigger; both do nothing until an instance has woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchasePageCurrency : MonoBehaviour
{
    public static UIPurchasePageCurrency Instance;

    public Text currencyText;
    public Animator anim;

    void Awake()
    {
        // Only the first instance registers; the static methods never reach later copies.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public static void UpdateCurrency(int balance)
    {
        if (Instance != null)
        {
            Instance.currencyText.text = balance.ToString();
        }
    }

    public static void NotEnoughCurrency()
    {
        if (Instance != null)
        {
            Instance.anim.SetTrigger("triggerNotEnoughRuby");
        }
    }
}
