using UnityEngine;

/// <summary>
/// On the player's sword trail object: its collider is the trail's hit, switched on and off with
/// the swing and off by the enemy it hits, so one swing hits once.
/// </summary>
public class TrailCollider : MonoBehaviour
{
    private Collider swordCollider;

    void Awake()
    {
        swordCollider = GetComponent<Collider>();
    }

    public void SetSwordCollider(bool on)
    {
        swordCollider.enabled = on;
    }

    /// <summary>
    /// The attacker who owns the trail: the root of its hierarchy.
    /// </summary>
    public GameObject Rooter()
    {
        return transform.root.gameObject;
    }

    public void Off()
    {
        swordCollider.enabled = false;
    }
}
