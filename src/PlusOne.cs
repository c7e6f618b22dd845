/*
 * Floating number effect that rises at 3 units per second. It starts fully opaque, waits
 * Wait.pointTwo, fades out over one second and then deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class PlusOne : MonoBehaviour {
    public SpriteRenderer sr;

    private IEnumerator Start() {
        // The motion is applied to the sprite's own transform, so this object stays where the
        // spawner placed it.
        sr.gameObject.transform.localPosition = Vect.zero;

        Color srColor = sr.color;
        srColor.a = 1f;
        sr.color = srColor;

        yield return Wait.pointTwo;

        yield return StartCoroutine(Actions.FadeTo(sr, 0f, 1f));

        gameObject.SetActive(false);
    }

    private void Update() {
        sr.gameObject.transform.Translate(Vect.up * Time.deltaTime * 3f);
    }
}
