/*
 * Handles the player's trigger contacts. A ruby adds one virtual currency, spawns pooled effects
 * and runs a popup counter. An obstacle spawns a burst, shakes the camera, ends the game and hides
 * the player. A speed zone sets the move speed. The ruby popup is a coroutine restarted on each
 * pickup, so quick pickups keep one counter growing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerView : MonoBehaviour
{
    public Rigidbody rb;
    public Transform childMesh;
    public Transform rayPos1;
    public Transform rayPos2;

    /// <summary>
    /// Counts the rubies taken since the popup last ran to completion; ShowRuby increments it and
    /// resets it.
    /// </summary>
    private int rubyCount = 0;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == CONSTANT.RUBY_LAYER)
        {
            StoreManager.GiveProduct("VIRTUAL_CURRENCY", 1);
            // Hiding the ruby stops it from triggering again; PlatformSetView decides its
            // visibility again the next time the set is enabled.
            other.gameObject.SetActive(false);

            // The effect pool's prefab slots are fixed by index: 0 feeds the star effect, 1 the
            // number effect and 2 the obstacle effect.
            GameObject starEffect = Controllers.self.platformController.effectPool.Pool(Controllers.self.platformController.effectPool.prefabs[0]);
            starEffect.transform.position = other.gameObject.transform.position;
            starEffect.SetActive(true);
            starEffect.GetComponent<ParticleSystem>().Play();

            GameObject numEffect = Controllers.self.platformController.effectPool.Pool(Controllers.self.platformController.effectPool.prefabs[1]);
            numEffect.transform.position = other.gameObject.transform.position;
            numEffect.SetActive(true);

            SoundManager.Instance.PlaySound(SoundManager.Instance.coin);

            // Stopping the running popup before restarting it skips its reset of rubyCount, so two
            // rubies taken within one popup's life show RUBY +2.
            StopAllCoroutines();
            StartCoroutine(ShowRuby());
        }
        else if(other.gameObject.layer == CONSTANT.OBSTACLE_LAYER)
        {
            GameObject obstacleEffect = Controllers.self.platformController.effectPool.Pool(Controllers.self.platformController.effectPool.prefabs[2]);
            obstacleEffect.transform.position = transform.position;
            obstacleEffect.SetActive(true);

            // The burst colour contrasts with the mode: black in day mode, white at night.
            obstacleEffect.GetComponent<ParticleSystem>().startColor = Controllers.self.dayNightModeController.IsInDayMode() ? Color.black : Color.white;

            obstacleEffect.GetComponent<ParticleSystem>().Play();
            Controllers.self.cameraController.Shake();

            // Deactivating the player afterwards also stops this object's coroutines, so an
            // unfinished ruby popup stays on screen until UIGameOver hides it.
            GameManager.Instance.DoGameOver();

            SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver);
            gameObject.SetActive(false);
        }
        else if(other.gameObject.layer == CONSTANT.SPEED_LAYER)
        {
            // Any collider on the speed layer is expected to carry a SpeedCollider.
            Controllers.self.playerController.moveSpeed = other.gameObject.GetComponent<SpeedCollider>().maxSpeed;
        }
    }

    private IEnumerator ShowRuby()
    {
        // The scale is reset first because an interrupted run can leave the label mid-zoom or at
        // zero scale.
        UIGamePlay.Instance.ruby.gameObject.transform.localScale = Vect.one;
        UIGamePlay.Instance.ruby.gameObject.SetActive(true);

        rubyCount++;

        UIGamePlay.Instance.ruby.text = "RUBY +" + rubyCount;

        // The pulse grows to 1.1, returns to 1, holds for Wait.one, grows to 1.1 again and shrinks
        // to 0, with each zoom taking 0.1 s.
        yield return StartCoroutine(Actions.ZoomTo(UIGamePlay.Instance.ruby.gameObject, new Vector2(1.1f, 1.1f), 0.1f));
        yield return StartCoroutine(Actions.ZoomTo(UIGamePlay.Instance.ruby.gameObject, Vect.one, 0.1f));
        yield return Wait.one;
        yield return StartCoroutine(Actions.ZoomTo(UIGamePlay.Instance.ruby.gameObject, new Vector2(1.1f, 1.1f), 0.1f));
        yield return StartCoroutine(Actions.ZoomTo(UIGamePlay.Instance.ruby.gameObject, Vect.zero, 0.1f));

        rubyCount = 0;

        UIGamePlay.Instance.ruby.gameObject.SetActive(false);
    }
}
