/*
 * Eases the camera rig toward a target every physics step and stops following once the game is
 * over; Shake fires an animator trigger.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Camera mainCamera;
	public Transform camParent;
	public Transform target;
	public Animator anim;

	void FixedUpdate ()
	{
		Vector3 targetPos = target.position;
		// During game over the target becomes the rig's own position, so the Lerp holds it still.
		if (GlobalData.isGameOver)
			targetPos = camParent.transform.position;
		// The fraction is deltaTime/0.2, so a 0.02 s step closes 10% of the remaining gap.
		camParent.transform.position = Vector3.Lerp (camParent.transform.position, targetPos, Time.deltaTime/0.2f);
	}

	public void Shake() {
		anim.SetTrigger ("Shake");
	}
}
