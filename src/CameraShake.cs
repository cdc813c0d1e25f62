using UnityEngine;
using System.Collections;

/// <summary>
/// Offsets only local X and Y by up to magnitude in either direction, every frame until duration
/// has elapsed.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 originalPos;
    private int shakes;

    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(DoShake(duration, magnitude));
    }

    private IEnumerator DoShake(float duration, float magnitude)
    {
        // The start offset is captured by the first of overlapping shakes only, so each frame's
        // jitter is relative to it and never accumulates.
        if (shakes++ == 0)
        {
            originalPos = transform.localPosition;
        }

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = originalPos.x + Random.Range(-1f, 1f) * magnitude;
            float y = originalPos.y + Random.Range(-1f, 1f) * magnitude;
            transform.localPosition = new Vector3(x, y, originalPos.z);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // The last shake to end restores the captured offset, so the transform is left where it
        // started.
        if (--shakes == 0)
        {
            transform.localPosition = originalPos;
        }
    }
}
