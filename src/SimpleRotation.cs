/*
 * Spins its object about local z at rotationSpeed degrees per second.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {

    public float rotationSpeed = 20f;

    void Update () {
        gameObject.transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
