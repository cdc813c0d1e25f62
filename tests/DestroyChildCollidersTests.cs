/*
 * Checks that DestroyChildColliders, after one frame, removes the colliders on its child and
 * grandchild while the root keeps its own BoxCollider.
 */
using UnityEngine;
using Xunit;

public class DestroyChildCollidersTests : SceneTest
{
    [Fact]
    public void RemovesDescendantCollidersAtAnyDepthAndKeepsItsOwn()
    {
        GameObject root = Make("Root");
        Add<BoxCollider>(root);
        GameObject child = Make("Child", root.transform);
        Add<SphereCollider>(child);
        GameObject grandchild = Make("Grandchild", child.transform);
        Add<CapsuleCollider>(grandchild);
        Add<DestroyChildColliders>(root);

        Live(root);
        Host.Run(1);

        Assert.NotNull(root.GetComponent<Collider>());
        // The grandchild, two levels down, shows the removal is not limited to direct children.
        Assert.Null(child.GetComponent<Collider>());
        Assert.Null(grandchild.GetComponent<Collider>());
    }
}
