/*
 * Checks that the recursive name lookup finds a nested descendant, returns a same-named direct
 * child instead once one exists, and gives null for an absent name.
 */
using UnityEngine;
using Xunit;

public class TransformExtensionTests : SceneTest
{
    [Fact]
    public void FindsADescendantPreferringADirectChild()
    {
        Transform root = Make("Root").transform;
        Transform arm = Make("Arm", root).transform;
        Transform deep = Make("Hand", Make("Wrist", arm).transform).transform;

        Assert.Same(deep, root.FindChildByRecursive("Hand"));
        Transform direct = Make("Hand", root).transform;
        Assert.Same(direct, root.FindChildByRecursive("Hand"));
        Assert.Null(root.FindChildByRecursive("Foot"));
    }
}
