/*
 * Shows a currency balance in the gameplay screen's text field through a static instance, and does
 * nothing when no such screen exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayCurrency : MonoBehaviour
{

    public static UIGamePlayCurrency Instance;

    public Text currencyText;

    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    #endregion

    #region Public Methods
    public static void UpdateCurrency(int balance)
    {
        if (Instance != null)
        {
            Instance.currencyText.text = balance.ToString();
        }
    }
    #endregion

}
