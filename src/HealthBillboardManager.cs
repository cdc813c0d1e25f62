using UnityEngine;

/// <summary>
/// On the root of an enemy's health HUD: the HUD's parts stay hidden until the enemy is hit.
/// </summary>
public class HealthBillboardManager : MonoBehaviour
{
    void Awake()
    {
        Show(false);
    }

    public void SetVisible()
    {
        Show(true);
    }

    private void Show(bool visible)
    {
        foreach (Transform part in transform)
        {
            part.gameObject.SetActive(visible);
        }
    }
}
