/*
 * Spins the object about its local y axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class YRotation : MonoBehaviour
{
	public float rotationSpeed = 20f;
	private void Update ()
	{
		transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime, Space.Self);
	}
}
