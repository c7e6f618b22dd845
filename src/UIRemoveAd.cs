/*
 * Wraps the remove-ads button behind static calls that hide or show it; with no registered
 * instance, they do nothing.
 */
using UnityEngine;

public class UIRemoveAd : MonoBehaviour
{
    /// <summary>
    /// Private, so the button is reached only through RemoveButton and ShowButton.
    /// </summary>
    private static UIRemoveAd instance;

    public GameObject button;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public static void RemoveButton()
    {
        if (instance != null)
        {
            instance.button.SetActive(false);
        }
    }

    public static void ShowButton()
    {
        if (instance != null)
        {
            instance.button.SetActive(true);
        }
    }
}
