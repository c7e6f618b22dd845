/*
 * Switches between day and night looks by saving the choice in PlayerPrefs and applying the
 * matching camera background and fog color. ToggleMode also asks each active UINightModePage to
 * refresh. The saved flag is the only state, and every read goes through IsInDayMode.
 */
using UnityEngine;

public class DayNightModeController : MonoBehaviour
{
	public Color dayColor;
	public Color nightColor;
	public Color dayBgColor;
	public Color nightBgColor;
	public Sprite dayModeIcon;
	public Sprite nightModeIcon;

	public void Start()
	{
		// Applies the saved mode at startup so the scene matches the last choice.
		UseLastSelectedMode ();
	}

	public void UseLastSelectedMode()
	{
		if (IsInDayMode ()) {
			Controllers.self.cameraController.mainCamera.backgroundColor = dayBgColor;
			RenderSettings.fogColor = dayBgColor;
		} else {
			Controllers.self.cameraController.mainCamera.backgroundColor = nightBgColor;
			RenderSettings.fogColor = nightBgColor;
		}
	}

	public void ToggleMode()
	{
		// The flag is written first, so the check below reads the new mode.
		SetMode (!IsInDayMode());

		if (IsInDayMode ()) {
			Controllers.self.cameraController.mainCamera.backgroundColor = dayBgColor;
			RenderSettings.fogColor = dayBgColor;
		} else {
			Controllers.self.cameraController.mainCamera.backgroundColor = nightBgColor;
			RenderSettings.fogColor = nightBgColor;
		}
	
		// FindObjectsOfType returns only active pages, so inactive ones are not refreshed here.
		UINightModePage[] arr = GameObject.FindObjectsOfType<UINightModePage> ();
		for (int i = 0; i < arr.Length; i++) {
			arr [i].UpdateAllComponents ();
		}
	}

	public bool IsInDayMode()
	{
		// A missing key reads as 0, so with nothing saved the game starts in night mode.
		return PlayerPrefs.GetInt("IsInDayMode") == 1;
	}

	public void SetMode(bool isDayMode)
	{
		PlayerPrefs.SetInt("IsInDayMode", isDayMode == true ? 1 : 0);
	}
}
