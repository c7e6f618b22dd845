/*
 * Coroutines, meant to be run with StartCoroutine, that move, scale, rotate or fade an object from
 * its current value to a target over a duration in seconds. Each one reads its starting value
 * once. Every frame it then adds Time.deltaTime / duration to a progress value and sets the value
 * between start and target at that progress, yielding until progress reaches 1. Lerp clamps
 * progress above 1, so the last frame lands exactly on the target. With a duration of 0.5 at 1/60
 * s per frame, that takes about 30 frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Repeaters that move, scale, rotate or fade an object over a duration (compare UI.MoveTo).
/// </summary>
public class Actions
{
    public static IEnumerator Move(GameObject obj, Vector3 position, float duration)
    {
        Vector3 startPosition = obj.transform.localPosition;
        float _progressTimer = 0f;
        while (_progressTimer < 1f)
        {
            // The start is read once rather than every frame, so the movement is linear in time,
            // and any position set elsewhere during the move is overwritten.
            _progressTimer += Time.deltaTime / duration;
            obj.transform.localPosition = Vector3.Lerp(startPosition, position, _progressTimer);
            yield return null;
        }
    }

    public static IEnumerator ZoomTo(GameObject obj, Vector3 scale, float duration)
    {
        Vector3 startScale = obj.transform.localScale;
        float _progressTimer = 0f;
        while (_progressTimer < 1f)
        {
            _progressTimer += Time.deltaTime / duration;
            obj.transform.localScale = Vector3.Lerp(startScale, scale, _progressTimer);
            yield return null;
        }
    }

    public static IEnumerator RotateTo(GameObject obj, Vector3 eulerAngles, float duration)
    {
        Quaternion startRotation = obj.transform.localRotation;
        // Lerping between quaternions follows the rotation from start to target rather than
        // blending each Euler angle on its own.
        Quaternion targetRotation = Quaternion.Euler(eulerAngles);
        float _progressTimer = 0f;
        while (_progressTimer < 1f)
        {
            _progressTimer += Time.deltaTime / duration;
            obj.transform.localRotation = Quaternion.Lerp(startRotation, targetRotation, _progressTimer);
            yield return null;
        }
    }

    public static IEnumerator FadeTo(Image image, float aValue, float duration)
    {
        Color startColor = image.color;
        // Only alpha changes; red, green and blue stay as the image's colour was when the fade
        // began.
        Color targetColor = startColor;
        targetColor.a = aValue;
        float _progressTimer = 0f;
        while (_progressTimer < 1f)
        {
            _progressTimer += Time.deltaTime / duration;
            image.color = Color.Lerp(startColor, targetColor, _progressTimer);
            yield return null;
        }
    }

    public static IEnumerator FadeTo(SpriteRenderer sprite, float aValue, float duration)
    {
        Color startColor = sprite.color;
        Color targetColor = startColor;
        targetColor.a = aValue;
        float _progressTimer = 0f;
        while (_progressTimer < 1f)
        {
            _progressTimer += Time.deltaTime / duration;
            sprite.color = Color.Lerp(startColor, targetColor, _progressTimer);
            yield return null;
        }
    }
}
