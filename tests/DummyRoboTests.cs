/*
 * Sends DummyRobo each creature event after its first frame and runs another frame; the test only
 * needs no exception to be raised.
 */
using UnityEngine;
using Xunit;

public class DummyRoboTests : SceneTest
{
    [Fact]
    public void ReceivesTheCreatureEvents()
    {
        GameObject dummy = Make("Dummy");
        Add<DummyRobo>(Live(dummy));
        Host.Run(1);

        foreach (string e in new[] { "ShieldE", "DamageDelay", "AttackDelay", "UpdateAttack", "DodgeA" })
            dummy.SendMessage(e);
        Host.Run(1);
    }
}
