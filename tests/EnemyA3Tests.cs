/*
 * Tests for EnemyA3 on top of the MeleeTest base, which is built with an arena point that the
 * enemy is expected to stay near. Each test spawns an EnemyA3 rig through MeleeEnemies and
 * advances the host by frames or seconds. It then checks the agent, the transform, the animator
 * parameters or health. Spawn, Fight, Agent, Health, Set and Box are inherited from the base
 * class, and A3 only fetches the EnemyA3 component.
 */
using UnityEngine;
using Xunit;

public class EnemyA3Tests : MeleeTest
{
    /// <summary>A point inside the arena that EnemyA3 keeps to.</summary>
    private static readonly Vector3 Arena = new Vector3(100f, 0f, 100f);

    public EnemyA3Tests() : base(Arena)
    {
    }

    private static EnemyA3 A3(GameObject enemy) => enemy.GetComponent<EnemyA3>();

    [Fact]
    public void FallsThenChasesThePlayerAndFightsWithFireShieldDodgeAndFoward()
    {
        // Spawned one unit above the ground, twelve units from the arena point. One frame later it
        // must have landed at y = 0 with its agent enabled.
        GameObject orc = Spawn(MeleeEnemies.A3("OrcEnemy"), Arena + new Vector3(0f, 1f, 12f));
        Host.Run(1);
        Assert.Equal(0f, orc.transform.position.y);
        Assert.True(Agent(orc).enabled);

        // Fight is given ten seconds, the FireOK and ShieldOK members and the expected move names,
        // and the returned collection must hold all four names.
        var seen = Fight(orc, 10f, A3(orc).FireOK, A3(orc).ShieldOK, "Fire", "Shield", "Dodge", "Foward");

        Assert.Equal(4, seen.Count);
        // After the fight the orc must still be within 3 units of the arena point.
        Assert.True(Vector3.Distance(orc.transform.position, Arena) < 3f);
    }

    [Fact]
    public void TaggedFriendItFightsTheNearestEnemyAndAnswersItsSwingsWithCombos()
    {
        // An A2 Juggernaut serves as the enemy, and the friend-tagged A3 two units to its side is
        // expected to use only the two combos and the right dodge.
        Spawn(MeleeEnemies.A2("Juggernaut"), Arena + new Vector3(0f, 0f, 5f));
        GameObject friend = Spawn(MeleeEnemies.A3("OrcEnemy", "Friend"), Arena + new Vector3(2f, 0f, 5f));

        var seen = Fight(friend, 10f, A3(friend).FireOK, A3(friend).ShieldOK, "Combo", "Combo2", "DodgeR");

        Assert.Equal(3, seen.Count);
    }

    [Theory]
    [InlineData(10f, 5f)]
    [InlineData(6f, 3f)]
    [InlineData(4f, 1f)]
    public void ItSprintsRunsOrWalksByTheDistanceToItsTarget(float distance, float speed)
    {
        GameObject orc = Spawn(MeleeEnemies.A3("OrcEnemy"), Arena + new Vector3(0f, 0f, distance));
        Host.Run(1);
        Assert.Equal(speed, Agent(orc).speed);
    }

    [Theory]
    [InlineData(0f, 0f, 45f, 65f)]
    [InlineData(500f, 500f, 455f, 450f)]
    public void ItKeepsInsideTheArena(float x, float z, float keptX, float keptZ)
    {
        GameObject orc = Spawn(MeleeEnemies.A3("Juggernaut"), new Vector3(x, 1f, z));
        Host.Run(1);
        Assert.Equal(new Vector3(keptX, 0f, keptZ), orc.transform.position);
    }

    [Theory]
    [InlineData("Idle", 80f, "Damage")]
    [InlineData("Block", 90f, "SDamage")]
    public void EnemyHit2DealsThePlayersAttackHalvedWhileABlockClipPlays(string clip, float health, string reaction)
    {
        GameObject orc = Spawn(MeleeEnemies.A3("OrcEnemy"), Arena + new Vector3(0f, 0f, 40f));
        Host.Run(1);
        // The clip is forced before the hits so that EnemyHit2 runs while that state is current.
        orc.GetComponent<Animator>().Play(clip);
        A3(orc).EnemyHit2(orc.transform.position, Trail);
        A3(orc).EnemyHit2(orc.transform.position, Trail);
        Assert.Equal(health, Health(orc));
        Assert.True(Set(orc, reaction));
    }

    [Fact]
    public void FarFromThePlayerItRoamsToADummyThatCameAfterASearchFoundNone()
    {
        GameObject orc = Spawn(MeleeEnemies.A3("OrcEnemy"), Arena + new Vector3(0f, 0f, 40f));
        // Five frames pass with no Dummy in the scene before one is created twelve units further
        // out. Five more frames later the agent destination must equal the dummy, so a search that
        // found nothing has to be retried.
        Host.Run(5);
        GameObject dummy = Live(Make("Dummy", tag: "Dummy"));
        dummy.transform.position = Arena + new Vector3(0f, 0f, 52f);
        Host.Run(5);
        Assert.Equal(dummy.transform.position, Agent(orc).destination);
    }

    [Fact]
    public void AFriendsSwordHurtsItFiveWhenItsDefenceBeatsTheAttack()
    {
        GameObject friend = Spawn(MeleeEnemies.A2("OrcEnemy", "Friend"), Arena + new Vector3(0f, 0f, 40f));
        GameObject orc = Spawn(MeleeEnemies.A3("OrcEnemy"), Arena + new Vector3(10f, 0f, 40f));
        Host.Run(1);
        // Defence is set ten above the current attack point, and for that case the friend's sword
        // collider must cost exactly 5 health.
        A3(orc).DefesenPointSet(GameManager1.currentAttackPoint + 10f);
        orc.SendMessage("OnTriggerEnter", Box(friend, "ORK_RightHand/Sword/Sword"));
        Assert.Equal(95f, Health(orc));
    }

    [Fact]
    public void OnceItsHealthIsDeadItStopsAndPlaysDeath()
    {
        GameObject orc = Spawn(MeleeEnemies.A3("OrcEnemy"), Arena + new Vector3(0f, 0f, 6f));
        Host.RunSeconds(0.5f);
        // Kill is called half a second in, after which the player is moved and BoxOn is sent. The
        // orc must keep its earlier destination, set Death and leave its sword box off.
        orc.GetComponent<EnemyAI.EnemyHealth>().Kill();
        Host.Run(1);
        Vector3 heading = Agent(orc).destination;
        player.transform.position = Arena + new Vector3(8f, 0f, 0f);
        orc.SendMessage("BoxOn");

        Host.RunSeconds(0.5f);

        Assert.True(Set(orc, "Death"));
        Assert.Equal(heading, Agent(orc).destination);
        Assert.False(Box(orc, "Sword/Sword").enabled);
    }
}
