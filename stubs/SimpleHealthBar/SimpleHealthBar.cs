// Stand-in for the Simple Health Bar asset: a bar whose fill follows current / max.
using UnityEngine;

public class SimpleHealthBar : MonoBehaviour
{
    /// <summary>The filled share of the bar, from 0 to 1.</summary>
    public float fill = 1f;

    public void UpdateBar(float currentValue, float maxValue)
    {
        fill = Mathf.Clamp01(currentValue / maxValue);
    }
}
