/*
 * Tests HealBox on a child of a HealPickup parent against trigger touches. A Heal touch removes
 * the other object's parent, and a Crate touch removes the crate. A Console or Gem touch removes
 * the box together with its parent, and without touches both go after twenty seconds.
 */
using UnityEngine;
using Xunit;

public class HealBoxTests : SceneTest
{
    private GameObject box;
    private GameObject pickup;

    public HealBoxTests()
    {
        pickup = Make("HealPickup");
        box = Make("HealBox", pickup.transform);
        Add<HealBox>(box);
        Live(pickup);
        // One frame runs in setup, so each test starts with the box already past its first frame.
        Host.Run(1);
    }

    private static Collider Other(string tag, Transform parent = null)
    {
        GameObject go = Live(Make(tag + "Object", parent, tag));
        return Add<BoxCollider>(go);
    }

    [Fact]
    public void HealRemovesTheOthersParentAndCrateTheOther()
    {
        GameObject otherPickup = Live(Make("OtherPickup"));
        // The Heal object is a child of otherPickup, so checking otherPickup shows that the parent
        // is removed.
        Collider heal = Other("Heal", otherPickup.transform);
        Collider crate = Other("Crate");

        box.SendMessage("OnTriggerEnter", heal);
        box.SendMessage("OnTriggerEnter", crate);
        Host.Run(1);

        Assert.True(otherPickup == null);
        Assert.True(crate.gameObject == null);
        Assert.False(box == null);
    }

    [Theory]
    [InlineData("Console")]
    [InlineData("Gem")]
    public void ConsoleOrGemRemovesTheBoxAndItsParent(string tag)
    {
        box.SendMessage("OnTriggerEnter", Other(tag));
        Host.Run(1);

        Assert.True(box == null);
        Assert.True(pickup == null);
    }

    [Fact]
    public void ExpiresAfterTwentySecondsWithItsParent()
    {
        // At 19.9 seconds the pickup is still there; after 0.2 more, 20.1 in all, the box and its
        // parent are gone.
        Host.RunSeconds(19.9f);
        Assert.False(pickup == null);
        Host.RunSeconds(0.2f);
        Assert.True(box == null);
        Assert.True(pickup == null);
    }
}
