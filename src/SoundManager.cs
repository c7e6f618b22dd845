/*
 * Holds the game's audio sources and a global sound switch saved in PlayerPrefs; PlaySound plays a
 * source only while the switch is on. Awake reads the switch, updates the sound icon and starts
 * the background track. ToggleSound flips the switch, saves it and reports the new state through
 * its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource button;
    public AudioSource coin;
    public AudioSource point;
    public AudioSource destroy;
    public AudioSource gameOver;
    public AudioSource changeItem;
    public AudioSource warning;
    public AudioSource celebrate;
    public AudioSource notEnoughVC;
    public AudioSource popUp;
    public AudioSource unlock;

    public AudioSource bg;

    public static bool isSound;

    const string IS_SOUND = "isSound";

    public int index = 0;

    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

        }

        CheckSound();
    }
    #endregion



    #region Public Methods
    public void CheckSound()
    {
        // Saved as 0 for on and 1 for off, so sound is on at first launch.
        isSound = PlayerPrefs.GetInt(IS_SOUND) == 0 ? true : false;

        UISound.UpdateSoundIcon(isSound);

        PlaySound(bg);
    }

    public void ToggleSound(Action<bool> isSoundOn)
    {
        if (isSound)
        {
            isSound = false;

            PlayerPrefs.SetInt(IS_SOUND, 1);

            isSoundOn(false);

            // Turning sound off stops the music; the PlaySound call below restarts it only when
            // sound is on.
            bg.Stop();
        }
        else
        {
            isSound = true;

            PlayerPrefs.SetInt(IS_SOUND, 0);

            isSoundOn(true);
        }

        PlaySound(bg);

        UISound.UpdateSoundIcon(isSound);
    }

    public void PlaySound(AudioSource audio)
    {
        if (isSound)
        {
            if (audio != null)
                audio.Play();
        }
    }

    public void PoolAndPlay(GameObject soundObj)
    {
        if (isSound)
        {
        }
    }

    public void StopBG()
    {
        StartCoroutine(IE_StopBG());
    }

    IEnumerator IE_StopBG()
    {
        float _progressTimer = 0f;
        // Pitch falls from 1 to 0 over about 0.5 s: at 0.02 s per frame the timer gains 0.04 each
        // frame and ends after 25 frames, and then playback stops.
        while (_progressTimer < 1f)
        {
            _progressTimer += Time.deltaTime / 0.5f;
            bg.pitch = Mathf.Lerp(1f, 0f, _progressTimer);
            yield return null;
        }
        bg.Stop();
    }
    #endregion
}
