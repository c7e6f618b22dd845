/*
 * Recolours a page for day or night mode. Every child Text and Image that is not on the excluded
 * layer takes the mode's colour, the icon takes the mode's sprite, and each loading panel takes
 * the mode's background colour. Each element keeps its own alpha, so faded or transparent parts
 * stay that way.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINightModePage : MonoBehaviour
{
    public Text[] texts;
    public Image[] images;
    public Image icon;
    public Image[] loadingPanels;

    void Start ()
    {
        UpdateAllComponents();
    }

    /// <summary>
    /// Public so it can be run again after a mode change; each call collects the children again, so
    /// elements added later are included.
    /// </summary>
    public void UpdateAllComponents()
    {
        // GetComponentsInChildren skips inactive children by default, so hidden elements keep
        // their old colour until a later call. The arrays are overwritten each time.
        texts = GetComponentsInChildren<Text>();
        images = GetComponentsInChildren<Image>();

        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].gameObject.layer != CONSTANT.EXCLUDE_DAY_NIGHT_LAYER)
            {
                Color col = texts[i].color;
                Color modeColor = Controllers.self.dayNightModeController.IsInDayMode() ? Controllers.self.dayNightModeController.dayColor : Controllers.self.dayNightModeController.nightColor;
                // Example: a text at alpha 0.5 gets the mode colour with alpha 0.5.
                modeColor.a = col.a;
                texts[i].color = modeColor;
            }
        }

        // A loading panel that is also a child gets the text colour here, and the loop below then
        // overwrites it with the background colour.
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i].gameObject.layer != CONSTANT.EXCLUDE_DAY_NIGHT_LAYER)
            {
                Color col = images[i].color;
                Color modeColor = Controllers.self.dayNightModeController.IsInDayMode() ? Controllers.self.dayNightModeController.dayColor : Controllers.self.dayNightModeController.nightColor;
                modeColor.a = col.a;
                images[i].color = modeColor;
            }
        }

        if (icon != null)
        {
            icon.sprite = Controllers.self.dayNightModeController.IsInDayMode() ? Controllers.self.dayNightModeController.dayModeIcon : Controllers.self.dayNightModeController.nightModeIcon;
        }

        // Loading panels ignore the excluded layer and always take the background colour.
        for (int i = 0; i < loadingPanels.Length; i++)
        {
            Color col = loadingPanels[i].color;
            Color modeColor = Controllers.self.dayNightModeController.IsInDayMode() ? Controllers.self.dayNightModeController.dayBgColor : Controllers.self.dayNightModeController.nightBgColor;
            modeColor.a = col.a;
            loadingPanels[i].color = modeColor;
        }

    }

}
