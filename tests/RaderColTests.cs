/*
 * Checks which tagged objects a RaderCol trigger destroys, before and after the game manager's
 * one-second start delay. Build must run first in each test. Touch makes a live collider with a
 * given tag and passes it straight to OnTriggerEnter. A frame is run before each check because
 * Unity destroys objects at the end of the frame.
 */
using UnityEngine;
using Xunit;

public class RaderColTests : SceneTest
{
    private GameObject rader;

    private void Build()
    {
        Manager(1f);
        rader = Make("Rader", tag: "Rader");
        Add<RaderCol>(rader);
        Live(rader);
        Host.Run(1);
    }

    private static GameObject Touch(GameObject rader, string tag)
    {
        GameObject other = Live(Make(tag, tag: tag));
        rader.SendMessage("OnTriggerEnter", Add<BoxCollider>(other));
        return other;
    }

    [Fact]
    public void BeforeTheStartItClearsCratesEnemiesFlagsAndItselfOnThePlayer()
    {
        Build();
        GameObject crate = Touch(rader, "Crate");
        GameObject enemy = Touch(rader, "Enemy");
        GameObject flag = Touch(rader, "Flag");
        GameObject gem = Touch(rader, "Gem");
        Host.Run(1);
        // Unity's overloaded == reports a destroyed object as null, which is how removal is
        // detected.
        Assert.True(crate == null && enemy == null && flag == null);
        Assert.False(gem == null || rader == null);

        // Touching the player destroys the rader itself.
        Touch(rader, "Player");
        Host.Run(1);
        Assert.True(rader == null);
    }

    [Fact]
    public void AfterTheStartItClearsOnlyCrates()
    {
        Build();
        // 1.1 seconds takes the scene past the one-second start delay.
        Host.RunSeconds(1.1f);
        GameObject crate = Touch(rader, "Crate");
        GameObject enemy = Touch(rader, "Enemy");
        GameObject flag = Touch(rader, "Flag");
        GameObject player = Touch(rader, "Player");
        Host.Run(1);
        Assert.True(crate == null);
        Assert.False(enemy == null || flag == null || player == null || rader == null);
    }
}
