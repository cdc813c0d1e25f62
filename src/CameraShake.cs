using UnityEngine;
using System.Collections;

/// <summary>
/// Offsets only local X and Y by up to magnitude in either direction, every frame until duration
/// has elapsed.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(DoShake(duration, magnitude));
    }

    private IEnumerator DoShake(float duration, float magnitude)
    {
        // The start offset is captured once, so each frame's jitter is relative to it and never
        // accumulates; overlapping Shake calls each capture a shaken position.
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = originalPos.x + Random.Range(-1f, 1f) * magnitude;
            float y = originalPos.y + Random.Range(-1f, 1f) * magnitude;
            transform.localPosition = new Vector3(x, y, originalPos.z);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Restoring the captured offset leaves the transform where it started after the last
        // frame.
        transform.localPosition = originalPos;
    }
}
