/*
 * Plays its audio source through the sound manager when enabled, and deactivates its object once
 * playback stops.
 */
using UnityEngine;

public class Sound : MonoBehaviour 
{
	public AudioSource source;

	void OnEnable()
	{
		SoundManager.Instance.PlaySound (source);
	}

	void Update()
	{
		if(!source.isPlaying)
			gameObject.SetActive (false);
	}
}
