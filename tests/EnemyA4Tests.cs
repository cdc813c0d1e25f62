/*
 * Tests for EnemyA4 around the world origin: the start-up rolls of attack and defence, the
 * six-second grounded wait before chasing, removal near the player, per-rig sword and trail
 * toggling, damage by hit source with and without a guard, the TSword freeze, friend behaviour and
 * death. Each test spawns a rig by name through MeleeEnemies.A4, steps the host and checks the
 * agent, transform, animator parameters, health or played sounds. The guard is switched on with
 * the SBoxOn message, and swings with BoxOn and AttackDelay.
 */
using Tiny;
using UnityEngine;
using Xunit;

public class EnemyA4Tests : MeleeTest
{
    public EnemyA4Tests() : base(Vector3.zero)
    {
    }

    private static EnemyA4 A4(GameObject enemy) => enemy.GetComponent<EnemyA4>();

    [Fact]
    public void ItRollsItsStatsWaitsSixSecondsGroundedThenChasesThePlayerAndFights()
    {
        // Spawned at y = 1. One frame later the attack roll must lie in 12..40, the defence roll
        // in 0.2..1, and the warrior must be on the ground.
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1"), new Vector3(0f, 1f, 12f));
        Host.Run(1);
        Assert.InRange(A4(warrior).AttackReturn(), 12f, 40f);
        Assert.InRange(A4(warrior).DefenseReturn(), 0.2f, 1f);
        Assert.Equal(0f, warrior.transform.position.y);
        // At 5.9 seconds in total the agent is still off, so the chase only begins once the
        // six-second wait is over.
        Host.RunSeconds(5.9f);
        Assert.False(Agent(warrior).enabled);

        // Twenty-five seconds of fighting must show all nine listed moves.
        var seen = Fight(warrior, 25f, A4(warrior).FireOK, A4(warrior).ShieldOK,
            "Fire", "Combo", "Combo2", "Shield", "Dodge", "Foward", "Left", "Right", "BackR");

        Assert.Equal(9, seen.Count);
        // The warrior must end the fight within 2.1 units of the origin.
        Assert.True(Vector3.Distance(warrior.transform.position, Vector3.zero) < 2.1f);
    }

    [Theory]
    [InlineData(10f, 5f)]
    [InlineData(6f, 3f)]
    [InlineData(4f, 1f)]
    public void ItSprintsRunsOrWalksByTheDistanceToItsTarget(float distance, float speed)
    {
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1B"), new Vector3(0f, 0f, distance));
        // Running 6.1 seconds lets the start-up wait pass, so the speed that is read reflects the
        // chase.
        Host.RunSeconds(6.1f);
        Assert.Equal(speed, Agent(warrior).speed);
    }

    [Theory]
    [InlineData(2f, true)]
    [InlineData(4f, false)]
    public void BeforeTheStartItRemovesItselfWithinThreeOfThePlayer(float distance, bool removed)
    {
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1B"), new Vector3(0f, 0f, distance));
        Host.Run(1);
        Assert.Equal(removed, warrior == null);
    }

    [Theory]
    [InlineData("EnemyWarriorA", "hand_r/Sword/Box", "SwordD/SwordD2")]
    [InlineData("EnemyWarriorAD", "hand_r/Sword/Box", "SwordD/SwordD2")]
    [InlineData("EnemyWarriorAC", "hand_r/Sword/Box", "SwordD/Box")]
    [InlineData("Enemy1", "hand_r/Sword/Sword", "hand_r/SwordD/Sword")]
    [InlineData("Enemy1B", "hand_r/Sword/Sword", "hand_r/SwordD/Sword")]
    [InlineData("BossA", "SwordA", "SwordB")]
    [InlineData("Boss3", "hand_r/Sword", "HalberdB")]
    [InlineData("Boss52", "hand_r/Sword", "Sword2")]
    [InlineData("Friend", "Bip001_R_Hand/Sword", "Bip001_R_Hand/SwordD")]
    public void EachRigsSwordAndTrailStartOffAndComeOnTogetherForASwing(string name, string sword, string trail)
    {
        GameObject warrior = Spawn(MeleeEnemies.A4(name, name == "Friend" ? "Friend" : "Enemy"), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        BoxCollider box = Box(warrior, sword);
        Trail tiny = Bone(warrior, trail).GetComponent<Trail>();
        // Both start off. BoxOn turns both on together, and AttackDelay turns both off again.
        Assert.False(box.enabled || tiny.enabled);
        warrior.SendMessage("BoxOn");
        Assert.True(box.enabled && tiny.enabled);
        warrior.SendMessage("AttackDelay");
        Assert.False(box.enabled || tiny.enabled);
    }

    [Theory]
    [InlineData("BSword", false, 82f)]
    [InlineData("BSword", true, 100f)]
    [InlineData("Mine", false, 91f)]
    [InlineData("Particle", false, 98f)]
    [InlineData("Particle", true, 100f)]
    [InlineData("EnemyHit", false, 80f)]
    [InlineData("EnemyHit", true, 90f)]
    [InlineData("EnemyHit2", false, 82f)]
    [InlineData("EnemyHit2", true, 100f)]
    public void HitsTurnIntoEnemyHealthDamageLessOrNoneWhileGuarding(string hit, bool guarding, float health)
    {
        GameManager1.defensePoint = 20f;
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1B"), new Vector3(0f, 0f, 40f));
        Host.RunSeconds(0.2f);
        if (guarding)
            warrior.SendMessage("SBoxOn");

        if (hit == "EnemyHit")
            warrior.SendMessage("EnemyHit", Trail);
        else if (hit == "EnemyHit2")
            A4(warrior).EnemyHit2(warrior.transform.position, Trail);
        else if (hit == "Particle")
            warrior.SendMessage("OnParticleCollision", Thing("BSword", Live(Make("Blast")).transform).gameObject);
        else
            warrior.SendMessage("OnTriggerEnter", Thing(hit));

        Assert.Equal(health, Health(warrior));
        // blockSound must have played exactly in the guarded rows.
        Assert.Equal(guarding, Played("blockSound"));
    }

    [Fact]
    public void ATSwordFreezesItForFiveSeconds()
    {
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1B"), new Vector3(0f, 0f, 40f));
        Host.RunSeconds(0.2f);
        Collider tsword = Thing("TSword");
        warrior.SendMessage("OnTriggerEnter", tsword);
        // After 4.9 seconds the TSword collider is gone, stopSound has played, the animator is off
        // and StopEffect is shown.
        Host.RunSeconds(4.9f);
        Assert.True(tsword == null && Played("stopSound"));
        Assert.False(warrior.GetComponent<Animator>().enabled);
        Assert.True(Bone(warrior, "StopEffect").activeSelf);

        // Another 0.2 seconds takes the total past five seconds, and the animator and agent must
        // be back on with StopEffect hidden.
        Host.RunSeconds(0.2f);
        Assert.True(warrior.GetComponent<Animator>().enabled && Agent(warrior).enabled);
        Assert.False(Bone(warrior, "StopEffect").activeSelf);
    }

    [Fact]
    public void ATSwordHoldsAChasingWarriorWhereItStands()
    {
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1B"), new Vector3(0f, 0f, 12f));
        // Running 6.5 seconds puts the warrior past the start-up wait and into the chase before
        // the TSword hit.
        Host.RunSeconds(6.5f);
        Vector3 at = warrior.transform.position;
        warrior.SendMessage("OnTriggerEnter", Thing("TSword"));
        Host.RunSeconds(2f);
        Assert.False(Agent(warrior).enabled);
        // Two seconds into the freeze the position must be exactly unchanged.
        Assert.Equal(at, warrior.transform.position);
    }

    [Theory]
    [InlineData("Enemy", "body", true)]
    [InlineData("Enemy", "Untagged", false)]
    [InlineData("Friend", "Untagged", true)]
    public void ABumpMakesItDodgeFromABodyOrAnythingWhenAFriend(string tag, string bump, bool dodges)
    {
        GameObject warrior = Spawn(MeleeEnemies.A4(tag == "Friend" ? "Warrior" : "Enemy1B", tag), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        warrior.SendMessage("OnCollisionEnter", new Collision(Thing(bump)));
        Assert.Equal(dodges, Set(warrior, "Dodge"));
    }

    [Fact]
    public void TaggedFriendItFollowsThePlayerAndTurnsOnANearerEnemy()
    {
        GameObject friend = Spawn(MeleeEnemies.A4("Warrior", "Friend"), new Vector3(0f, 1f, 20f));
        // Twelve seconds after spawning twenty units out, the friend must stand between 3.5 and 5
        // on z, following the player.
        Host.RunSeconds(12f);
        Assert.InRange(friend.transform.position.z, 3.5f, 5f);

        Transform foe = Live(Make("Foe", tag: "Enemy")).transform;
        // A foe tagged Enemy is placed three units to its side, and after one second the friend
        // must face it within 10 degrees.
        foe.position = friend.transform.position + new Vector3(3f, 0f, 0f);
        Host.RunSeconds(1f);

        Assert.True(Vector3.Angle(friend.transform.forward, foe.position - friend.transform.position) < 10f);
    }

    [Fact]
    public void TaggedFriendThatStoppedByThePlayerWalksBackWhenThePlayerIsFarAway()
    {
        GameObject friend = Spawn(MeleeEnemies.A4("Warrior", "Friend"), new Vector3(0f, 1f, 20f));
        Host.RunSeconds(12f);
        // Moving the player twenty units behind the origin must bring the friend back below z = 3
        // within three seconds.
        player.transform.position = new Vector3(0f, 0f, -20f);
        Host.RunSeconds(3f);
        Assert.True(friend.transform.position.z < 3f);
    }

    [Fact]
    public void OnceItsHealthIsDeadItStopsAndPlaysDeath()
    {
        GameObject warrior = Spawn(MeleeEnemies.A4("Enemy1B"), new Vector3(0f, 0f, 12f));
        Host.RunSeconds(6.5f);
        // The warrior is killed once the chase has begun. Moving the player afterwards must leave
        // the agent destination unchanged, and Death must be set.
        warrior.GetComponent<EnemyAI.EnemyHealth>().Kill();
        Host.Run(1);
        Vector3 heading = Agent(warrior).destination;
        player.transform.position = new Vector3(8f, 0f, 0f);

        Host.RunSeconds(0.5f);

        Assert.True(Set(warrior, "Death"));
        Assert.Equal(heading, Agent(warrior).destination);
    }
}
