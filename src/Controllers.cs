/*
 * Holds scene-wide references to the main controllers, which other scripts reach through the
 * static self field.
 */
using UnityEngine;

public class Controllers : MonoBehaviour
{
	public static Controllers self;
	public PlayerController playerController;
	public CameraController cameraController;
	public PlatformController platformController;
	public DayNightModeController dayNightModeController;

	void Awake ()
	{
		// The first instance to wake keeps the slot, and later instances leave it unchanged.
		if (self == null)
			self = this;
	}
}
