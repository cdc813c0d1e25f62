/*
 * Depth-first search for a descendant by name: tries Find on the parent first, then recurses into
 * each child in order, returning the first match or null.
 */
using UnityEngine;

public static class TransformExtension
{
    public static Transform FindChildByRecursive(this Transform aParent, string aName)
    {
        var result = aParent.Find(aName);
        if (result != null)
            return result;
        foreach(Transform child in aParent)
        {
            result = child.FindChildByRecursive(aName);
            if (result != null)
                return result;
        }
            
        return null;
    }
}
