using UnityEngine;

/// <summary>
/// The base of the player's and the enemies' health: whether it is dead, and the damage calls
/// that the weapons and enemies make and each subclass handles in its own way.
/// </summary>
public class HealthManager : MonoBehaviour
{
    [HideInInspector] public bool dead;

    public virtual void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
    {
    }

    public virtual void TakeDamage2(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
    {
    }

    public virtual void TakeDamage3(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
    {
    }
}
