/*
 * Spins the object about its local x axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class XRotation : MonoBehaviour
{
	public float rotationSpeed = 20f;
    private void Update ()
    {
		transform.Rotate(Vector3.right * rotationSpeed * Time.deltaTime, Space.Self);
    }
}
