/*
 * Tests that a Crate, under a game manager with a 1 s start delay, removes what its trigger meets
 * by tag. Another crate or a Heal collider is removed, and the Heal collider's parent goes with
 * it, while the crate stays. A Console, Gem or Bat removes the crate itself. A Player removes the
 * crate only before the game starts.
 */
using UnityEngine;
using Xunit;

public class CrateTests : SceneTest
{
    private readonly GameObject crate;

    public CrateTests()
    {
        Manager(1f);
        crate = Make("Crate", tag: "Crate");
        Add<Crate>(crate);
        Live(crate);
        Host.Run(1);
    }

    /// <summary>
    /// Makes a trigger partner named and tagged with the given tag, with a box collider.
    /// </summary>
    private static Collider Other(string tag, Transform parent = null) => Add<BoxCollider>(Live(Make(tag, parent, tag)));

    [Fact]
    public void CratesAndHealsGoAndConsoleGemOrBatRemovesTheCrate()
    {
        Collider otherCrate = Other("Crate");
        GameObject healPickup = Live(Make("HealPickup"));
        Collider heal = Other("Heal", healPickup.transform);
        crate.SendMessage("OnTriggerEnter", otherCrate);
        crate.SendMessage("OnTriggerEnter", heal);
        Host.Run(1);
        // Compared with ==, as destroyed Unity objects equal null; the Heal collider's parent is
        // removed, not only the collider.
        Assert.True(otherCrate.gameObject == null);
        Assert.True(healPickup == null);
        Assert.False(crate == null);

        foreach (string tag in new[] { "Console", "Gem", "Bat" })
        {
            GameObject c = Make("Crate", tag: "Crate");
            Add<Crate>(c);
            Live(c);
            Host.Run(1);
            c.SendMessage("OnTriggerEnter", Other(tag));
            Host.Run(1);
            Assert.True(c == null, tag);
        }
    }

    [Fact]
    public void ThePlayerRemovesItOnlyBeforeTheStart()
    {
        GameObject player = Live(Make("Player", tag: "Player"));
        Collider playerCollider = Add<CapsuleCollider>(player);
        // 1.1 s passes the 1 s start delay, so a player's touch no longer removes the crate.
        Host.RunSeconds(1.1f);
        crate.SendMessage("OnTriggerEnter", playerCollider);
        Host.Run(1);
        Assert.False(crate == null);

        // A fresh scene with a new manager, so the next crate is touched within a frame of
        // spawning, before the start.
        Host.Reset();
        Manager(1f);
        GameObject early = Make("Crate", tag: "Crate");
        Add<Crate>(early);
        Live(early);
        Host.Run(1);
        early.SendMessage("OnTriggerEnter", Add<CapsuleCollider>(Live(Make("Player", tag: "Player"))));
        Host.Run(1);
        Assert.True(early == null);
        Assert.False(player == null);
    }
}
