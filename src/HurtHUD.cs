using UnityEngine;

/// <summary>
/// The player's hurt indicator on the HUD canvas, added by SimplePlayerHealth.
/// </summary>
public class HurtHUD : MonoBehaviour
{
    private Transform canvas;
    private GameObject hurtPrefab;
    private float decayFactor;
    private Transform player;

    public void Setup(Transform canvas, GameObject hurtPrefab, float decayFactor, Transform player)
    {
        this.canvas = canvas;
        this.hurtPrefab = hurtPrefab;
        this.decayFactor = decayFactor;
        this.player = player;
    }
}
