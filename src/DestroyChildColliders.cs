/*
 * Removes every Collider on all descendants at startup by walking the hierarchy depth first;
 * colliders on the object itself are kept.
 */
using UnityEngine;

public class DestroyChildColliders : MonoBehaviour
{
    void Start()
    {
        DestroyChildCollidersRecursive(transform);
    }

    void DestroyChildCollidersRecursive(Transform parent)
    {
        foreach (Transform child in parent)
        {
            foreach (Collider collider in child.GetComponents<Collider>())
            {
                Destroy(collider);
            }

            DestroyChildCollidersRecursive(child);
        }
    }
}
