/*
 * Tests for EnemyA5, with the base built from the origin and an extra argument of 1. They cover
 * the falling start, removal near the player, chasing to within seven, seeded move picks, bosses
 * jumping in with Combo between seven and nine, wandering to spawn points, per-rig weapon boxes
 * driven by animation events, damage by source, the TSword freeze, the GHit ground effect and
 * death.
 */
using UnityEngine;
using Xunit;

public class EnemyA5Tests : MeleeTest
{
    public EnemyA5Tests() : base(Vector3.zero, 1f)
    {
    }

    [Fact]
    public void ItFallsWaitsForTheStartThenChasesToSevenAndPicksItsMoves()
    {
        // Two orcs are spawned. The one two units out must be gone within 0.9 seconds, and the one
        // spawned at y = 1 must have landed at (0, 0, 20).
        GameObject near = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 0f, 2f));
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 1f, 20f));
        Host.RunSeconds(0.9f);
        Assert.True(near == null);
        Assert.Equal(new Vector3(0f, 0f, 20f), orc.transform.position);

        // Both guard checks are lambdas that always return false, and only Fire and Dodge are
        // expected.
        var seen = Fight(orc, 10f, () => false, () => false, "Fire", "Dodge");

        Assert.Equal(2, seen.Count);
        // The chase must bring the orc below z = 7.
        Assert.True(orc.transform.position.z < 7f);
    }

    [Theory]
    [InlineData(1, "Fire")]
    [InlineData(2, "Dodge")]
    [InlineData(92, "DodgeL")]
    [InlineData(48, "DodgeR")]
    [InlineData(54, "Foward")]
    public void EachPickStartsOneMove(int seed, string move)
    {
        // Time is advanced before spawning so that the scene is already past the start wait that
        // the first test relies on.
        Host.RunSeconds(1.1f);
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 0f, 12f));
        Host.Run(1);
        Random.InitState(seed);
        orc.SendMessage("UpdateAttack");
        Assert.True(Set(orc, move));
    }

    [Theory]
    [InlineData("BossEnemy", true)]
    [InlineData("Boss", true)]
    [InlineData("OrcEnemy", false)]
    public void BossesJumpInWithComboFromSevenToNine(string name, bool jumps)
    {
        Host.RunSeconds(1.1f);
        GameObject enemy = Spawn(MeleeEnemies.A5(name), new Vector3(0f, 0f, 8f));
        // For a hundred frames the player is kept eight units behind the enemy, inside the
        // seven-to-nine band. Bosses must set Combo there and the orc must not.
        for (int i = 0; i < 100; i++)
        {
            player.transform.position = enemy.transform.position - new Vector3(0f, 0f, 8f);
            Host.Run(1);
        }
        Assert.Equal(jumps, Set(enemy, "Combo"));
    }

    [Fact]
    public void BeyondTwentyFiveItWandersToASpawnPointWithinFifty()
    {
        // Spawn points sit at 70 and 300. From 40 only the one at 70 is within fifty, so after 1.5
        // seconds the agent must be heading to it.
        foreach (float z in new[] { 70f, 300f })
            Live(Make("SpawnPoint", tag: "SpawnPoint")).transform.position = new Vector3(0f, 0f, z);
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 0f, 40f));
        Host.RunSeconds(1.5f);
        Assert.Equal(new Vector3(0f, 0f, 70f), Agent(orc).destination);
    }

    [Theory]
    [InlineData("BossEnemy", "Gasterobrach_ R Hand/Cube", "BoxOn", "BoxOff")]
    [InlineData("BossEnemy", "Gasterobrach_ L Hand/Cube", "BoxOn2", "BoxOff2")]
    [InlineData("BossEnemy2", "Onyscidus_Pelvis/Cube", "BoxOn", "BoxOff")]
    [InlineData("Boss", "Gorhorrid_Tongue_8/Cube", "UBoxOn", "UBoxOff")]
    [InlineData("OrcEnemy", "ORK_LeftHand/Shield", "SBoxOn", "SBoxOff")]
    [InlineData("Juggernaut", "Juggernaut_Club2/Cube", "BoxOn", "BoxOff")]
    public void WeaponBoxesStartClosedAndFollowTheirAnimationEvents(string name, string bone, string on, string off) =>
        AssertBoxFollowsEvents(Spawn(MeleeEnemies.A5(name), new Vector3(0f, 0f, 40f)), bone, on, off);

    [Theory]
    [InlineData("BSword", 70f)]
    [InlineData("Mine", 90f)]
    [InlineData("SwordP", 96f)]
    [InlineData("EnemyHit2", 80f)]
    public void HitsTurnIntoEnemyHealthDamage(string hit, float health)
    {
        GameManager1.defensePoint = 30f;
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 0f, 40f));
        Host.Run(1);

        if (hit == "EnemyHit2")
            orc.GetComponent<EnemyA5>().EnemyHit2(orc.transform.position, Trail);
        else if (hit == "SwordP")
            orc.SendMessage("OnParticleCollision", Thing(hit, Live(Make("Slash")).transform).gameObject);
        else
            orc.SendMessage("OnTriggerEnter", Thing(hit));

        Assert.Equal(health, Health(orc));
    }

    [Fact]
    public void ATSwordFreezesItForFiveSeconds()
    {
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        orc.SendMessage("OnTriggerEnter", Thing("TSword"));
        // After 4.9 seconds the animator is off, StopEffect is shown and stopSound has played.
        // After 0.2 seconds more, past five seconds, the animator and agent return and StopEffect
        // is hidden.
        Host.RunSeconds(4.9f);
        Assert.False(orc.GetComponent<Animator>().enabled);
        Assert.True(Bone(orc, "StopEffect").activeSelf && Played("stopSound"));

        Host.RunSeconds(0.2f);
        Assert.True(orc.GetComponent<Animator>().enabled && Agent(orc).enabled);
        Assert.False(Bone(orc, "StopEffect").activeSelf);
    }

    [Fact]
    public void FrozenByATSwordItNeitherWalksNorTurns()
    {
        Host.RunSeconds(1.1f);
        // Placed off-axis at (6, 0, 12) so that an orc that was not frozen would both move and
        // turn. Two seconds frozen must leave position and rotation exactly equal.
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(6f, 0f, 12f));
        Host.Run(1);
        orc.SendMessage("OnTriggerEnter", Thing("TSword"));
        Vector3 at = orc.transform.position;
        Quaternion facing = orc.transform.rotation;
        Host.RunSeconds(2f);
        Assert.Equal(at, orc.transform.position);
        Assert.Equal(facing, orc.transform.rotation);
    }

    [Fact]
    public void GHitShowsTheGroundEffectForSixTenthsOfASecond()
    {
        GameObject boss = Spawn(MeleeEnemies.A5("BossEnemy"), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        Assert.False(Bone(boss, "GroundHit").activeSelf);
        // GHit turns GroundHit and GroundImage on and plays groundSound, and 0.6 seconds later
        // both objects must be off again.
        boss.SendMessage("GHit");
        Assert.True(Bone(boss, "GroundHit").activeSelf && Bone(boss, "GroundImage").activeSelf && Played("groundSound"));
        Host.RunSeconds(0.6f);
        Assert.False(Bone(boss, "GroundHit").activeSelf || Bone(boss, "GroundImage").activeSelf);
    }

    [Fact]
    public void OnceItsHealthIsDeadItStopsAndPlaysDeath()
    {
        GameObject orc = Spawn(MeleeEnemies.A5("OrcEnemy"), new Vector3(0f, 0f, 12f));
        Host.RunSeconds(1.5f);
        orc.GetComponent<EnemyAI.EnemyHealth>().Kill();
        Host.Run(1);
        Vector3 heading = Agent(orc).destination;
        player.transform.position = new Vector3(8f, 0f, 0f);
        // BoxOn is sent after death, and the sword box must still be disabled.
        orc.SendMessage("BoxOn");

        Host.RunSeconds(0.5f);

        Assert.True(Set(orc, "Death"));
        Assert.Equal(heading, Agent(orc).destination);
        Assert.False(Box(orc, "Sword/Sword").enabled);
    }
}
