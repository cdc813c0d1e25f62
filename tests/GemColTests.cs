/*
 * Checks that a GemCol removes objects tagged Crate or Gem that enter its trigger and keeps a
 * Player-tagged one; the removals are checked after one frame.
 */
using UnityEngine;
using Xunit;

public class GemColTests : SceneTest
{
    [Fact]
    public void DestroysCratesAndGemsThatTouchIt()
    {
        GameObject gemCol = Live(Make("GemCol"));
        Add<GemCol>(gemCol);
        GameObject crate = Live(Make("Crate", tag: "Crate"));
        GameObject gem = Live(Make("Gem", tag: "Gem"));
        GameObject player = Live(Make("Player", tag: "Player"));

        foreach (GameObject other in new[] { crate, gem, player })
            gemCol.SendMessage("OnTriggerEnter", Add<BoxCollider>(other));
        Host.Run(1);

        Assert.True(crate == null);
        Assert.True(gem == null);
        Assert.False(player == null);
    }
}
