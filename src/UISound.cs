/*
 * Sets the sound and music button sprites to match the on or off state through static methods,
 * which do nothing before an instance has woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISound : MonoBehaviour {
    public static UISound Instance;

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public Image soundImage;

    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Image musicImage;

    /// <summary>
    /// The first instance wins; if several exist, only its images are updated.
    /// </summary>
    private void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public static void UpdateSoundIcon(bool isSound) {
        if (Instance != null) {
            // True picks the on sprite and false the off sprite. UIMenu calls this with
            // SoundManager.isSound on start, and UIButton calls it after each toggle.
            Instance.soundImage.sprite = isSound ? Instance.soundOnSprite : Instance.soundOffSprite;
        }
    }

    public static void UpdateMusicIcon(bool isMusic) {
        if (Instance != null) {
            Instance.musicImage.sprite = isMusic ? Instance.musicOnSprite : Instance.musicOffSprite;
        }
    }
}
