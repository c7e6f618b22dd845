/*
 * Per-platform data baked by GetCell: the local start position and the side of the following
 * platform.
 */
using UnityEngine;

public class PlatformInfo : MonoBehaviour
{
    public Vector3 initialPosition;
    public PlatformPosition nextPlatformPosition;
}
