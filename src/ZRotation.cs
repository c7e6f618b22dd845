/*
 * Spins the object about its local z axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class ZRotation : MonoBehaviour
{
	public float rotationSpeed = 20f;
	private void Update ()
	{
		transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime, Space.Self);
	}
}
