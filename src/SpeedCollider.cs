/*
 * Data on speed-zone triggers: on contact, PlayerView copies maxSpeed into the player's move
 * speed.
 */
using UnityEngine;

public class SpeedCollider : MonoBehaviour
{
    public float maxSpeed = 8.5f;
}
