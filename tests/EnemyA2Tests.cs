/*
 * Defines MeleeTest, a scene base for melee enemies, and uses it to test EnemyA2 on clones from
 * MeleeEnemies. MeleeTest gives each test a game manager, a camera and a player at one point. It
 * also offers helpers to read animator bools, agents, health and played sounds, to find bone
 * objects by the end of their path, to make tagged trigger boxes, and to run frames while
 * answering swings and blocks with their animation events. The EnemyA2 tests cover falling and
 * landing, chasing into reach, side steps, weapon boxes, damage from the player's trail,
 * particles, friends' swords and burning, friend-tagged targeting and death.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The scene of the melee enemy tests: the GameManager, then the camera and the player at a point.
/// Enemies are clones of the example's prefabs, so the scripts find their "(Clone)" names.
/// </summary>
public abstract class MeleeTest : SceneTest
{
    /// <summary>
    /// Kept so tests can read manager state such as exp.
    /// </summary>
    protected readonly GameManager1 manager;
    protected readonly GameObject player;

    /// <summary>
    /// The camera goes in before the player, both at the given point.
    /// </summary>
    protected MeleeTest(Vector3 at, float startDelay = 0.1f)
    {
        manager = Manager(startDelay);
        PlayerScene.Camera(at);
        player = PlayerScene.Player(at);
    }

    /// <summary>
    /// UnityEngine.Object is written out in full because System is also imported here and has its
    /// own Object.
    /// </summary>
    protected static GameObject Spawn(GameObject prefab, Vector3 at) => UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);

    protected static bool Set(GameObject enemy, string parameter) => enemy.GetComponent<Animator>().GetBool(parameter);

    protected static NavMeshAgent Agent(GameObject enemy) => enemy.GetComponent<NavMeshAgent>();

    protected static float Health(GameObject enemy) => enemy.GetComponent<EnemyHealth>().ReturnHealth();

    /// <summary>
    /// Matches sounds by clip name, so any clip with that name counts.
    /// </summary>
    protected static bool Played(string clip) => Host.Sounds.Any(s => s.name == clip);

    /// <summary>
    /// The player's SwordTrail child, passed to EnemyHit2 as the hitting object.
    /// </summary>
    protected GameObject Trail => player.transform.Find("SwordTrail").gameObject;

    /// <summary>The object at the end of a bone path under the enemy.</summary>
    protected static GameObject Bone(GameObject enemy, string tail) =>
        enemy.GetComponentsInChildren<Transform>(true).First(t => PathOf(t).EndsWith("/" + tail)).gameObject;

    /// <summary>
    /// First throws if no bone path ends with the tail, so a wrong path fails the test at once.
    /// </summary>
    protected static BoxCollider Box(GameObject enemy, string tail) => Bone(enemy, tail).GetComponent<BoxCollider>();

    /// <summary>A weapon box starts closed, and its on and off animation events open and close it.</summary>
    protected static void AssertBoxFollowsEvents(GameObject enemy, string bone, string on, string off)
    {
        // Runs a frame first, so the closed state checked is the one after the enemy's first
        // update.
        Host.Run(1);
        Assert.False(Box(enemy, bone).enabled);
        enemy.SendMessage(on);
        Assert.True(Box(enemy, bone).enabled);
        enemy.SendMessage(off);
        Assert.False(Box(enemy, bone).enabled);
    }

    /// <summary>
    /// Builds root/child/.../name. Since Bone matches '/' plus the tail, the tail must be whole
    /// trailing names, and the root alone never matches.
    /// </summary>
    private static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>A tagged object with a trigger box: a weapon, mine or body that reaches the enemy.</summary>
    protected static Collider Thing(string tag, Transform parent = null)
    {
        BoxCollider box = Add<BoxCollider>(Live(Make(tag, parent, tag)));
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// Runs frames as the engine does, ending each swing and block with its animation event
    /// (AttackDelay, ShieldE) a frame later, and returns the parameters seen set.
    /// </summary>
    protected static HashSet<string> Fight(GameObject enemy, float seconds, Func<bool> swinging, Func<bool> blocking, params string[] names)
    {
        var seen = new HashSet<string>();
        // Runs seconds × 50 frames, so 2 s is 100 frames, and stops early once Unity's null check
        // reports the enemy destroyed.
        for (int i = 0; i < seconds * 50f && enemy != null; i++)
        {
            // Sent before the frame, so a swing or block seen now ends one frame later.
            if (swinging())
                enemy.SendMessage("AttackDelay");
            if (blocking())
                enemy.SendMessage("ShieldE");
            Host.Run(1);
            // Collects each of the given bools that is set after this frame.
            seen.UnionWith(names.Where(n => Set(enemy, n)));
        }
        return seen;
    }
}

public class EnemyA2Tests : MeleeTest
{
    public EnemyA2Tests() : base(Vector3.zero)
    {
    }

    private static EnemyA2 A2(GameObject enemy) => enemy.GetComponent<EnemyA2>();

    [Fact]
    public void FallsThenChasesThePlayerIntoReachAndAttacksWithItsClaws()
    {
        // Spawned 3 up and 12 ahead, it is airborne for one frame with its agent off and has
        // landed at y 0 with the agent on by the second.
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 3f, 12f));
        Host.Run(1);
        Assert.False(Agent(orc).enabled);
        Host.Run(1);
        Assert.Equal(0f, orc.transform.position.y);
        Assert.True(Agent(orc).enabled);
        Assert.False(Box(orc, "ClawL").enabled);

        // Runs up to 150 frames of chase until either attack bool is raised. It stops 8.5 to 9
        // from the player, and one frame later both claw boxes are open.
        for (int i = 0; i < 150 && !Set(orc, "Attack1") && !Set(orc, "Attack2"); i++)
            Host.Run(1);
        Assert.InRange(orc.transform.position.z, 8.5f, 9f);
        Host.Run(1);
        Assert.True(Box(orc, "ClawL").enabled && Box(orc, "ClawR").enabled);
    }

    [Fact]
    public void ALaterFallStartsFromRestAsTheFirstDid()
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 3f, 40f));
        Host.Run(2);
        // Lifted 3 after landing, it drops exactly 1 in the next frame, to y 2, showing the fall
        // starts from rest rather than with speed carried over.
        orc.GetComponent<CharacterController>().Move(Vector3.up * 3f);
        Host.Run(1);
        Assert.Equal(2f, orc.transform.position.y, 3);
    }

    [Fact]
    public void OnceThePlayerIsGoneItGoesOnWithoutATarget()
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 40f));
        Host.Run(2);
        // The player dies after the orc has started, and 6 s later the orc's agent is still
        // enabled.
        player.SendMessage("RealDeath");
        Host.RunSeconds(6f);
        Assert.True(Agent(orc).enabled);
    }

    [Fact]
    public void StepsRightLeftAndBackForTwoSecondsAtATime()
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 6f));
        // Tracks the longest unbroken run of frames each step bool stays set. The 90 to 101 frame
        // bound is the two seconds of the test name.
        var longest = new Dictionary<string, int> { ["Right"] = 0, ["Left"] = 0, ["Back"] = 0 };
        var run = new Dictionary<string, int>(longest);
        for (int i = 0; i < 1000; i++)
        {
            Host.Run(1);
            foreach (string step in longest.Keys.ToArray())
            {
                run[step] = Set(orc, step) ? run[step] + 1 : 0;
                longest[step] = Math.Max(longest[step], run[step]);
            }
        }
        Assert.All(longest.Values, frames => Assert.InRange(frames, 90, 101));
    }

    /// <summary>
    /// Bone tails are kept exactly as the prefabs name them, including the spaced names.
    /// </summary>
    [Theory]
    [InlineData("OrcEnemy", "ORK_RightHand/Sword/Sword", "BoxOn", "BoxOff")]
    [InlineData("OrcEnemy", "ORK_LeftHand/Shield", "SBoxOn", "SBoxOff")]
    [InlineData("Juggernaut", "Juggernaut_Club2/Cube", "BoxOn", "BoxOff")]
    [InlineData("Boss", "Crassorrid_ R Hand/Cube", "BoxOn", "BoxOff")]
    [InlineData("Boss", "Crassorrid_ L Hand/Cube", "BoxOn2", "BoxOff2")]
    public void WeaponBoxesStartClosedAndFollowTheirAnimationEvents(string name, string bone, string on, string off) =>
        AssertBoxFollowsEvents(Spawn(MeleeEnemies.A2(name), new Vector3(0f, 0f, 40f)), bone, on, off);

    [Theory]
    [InlineData("Idle", 80f, "Damage")]
    [InlineData("Block", 90f, "SDamage")]
    public void EnemyHit2DealsThePlayersAttackHalvedWhileABlockClipPlays(string clip, float health, string reaction)
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        // Forcing the clip decides whether the hit lands on a block.
        orc.GetComponent<Animator>().Play(clip);
        // Two hits in one frame count once: from 100, an idle hit leaves 80 and a blocked hit
        // leaves 90.
        A2(orc).EnemyHit2(orc.transform.position, Trail);
        A2(orc).EnemyHit2(orc.transform.position, Trail);
        Assert.Equal(health, Health(orc));
        Assert.True(Set(orc, reaction));

        // After DamageOff and a frame, the next hit counts: Idle goes from 80 to 60 and Block from
        // 90 to 80, which is 2 × health − 100.
        orc.SendMessage("DamageOff");
        Host.Run(1);
        A2(orc).EnemyHit2(orc.transform.position, Trail);
        Assert.Equal(2f * health - 100f, Health(orc));
    }

    [Fact]
    public void AParticleSwordHurtsItByAFifthOfTheAttackPoint()
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        // A SwordP box under a live Slash object, sent as the particle that collided.
        orc.SendMessage("OnParticleCollision", Thing("SwordP", Live(Make("Slash")).transform).gameObject);
        Assert.Equal(100f - GameManager1.currentAttackPoint * 0.2f, Health(orc), 3);
        Assert.True(Set(orc, "Damage"));
    }

    [Fact]
    public void ABurningOneSetsTheEnemyA2ItTouchesAlightAndPassesOtherEnemies()
    {
        GameObject[] orcs = { Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 40f)), Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(2f, 0f, 40f)) };
        Host.Run(1);
        // FlameOn sets the first orc burning before it collides with an Enemy-tagged box and with
        // the second orc's controller; afterwards both orcs show flameEffect and an active
        // firePoint.
        orcs[0].SendMessage("FlameOn");
        orcs[0].SendMessage("OnCollisionEnter", new Collision(Thing("Enemy")));
        orcs[0].SendMessage("OnCollisionEnter", new Collision(orcs[1].GetComponent<CharacterController>()));
        Assert.All(orcs, orc => Assert.True(A2(orc).flameEffect && orc.transform.Find("firePoint").gameObject.activeSelf));
    }

    [Theory]
    [InlineData("Enemy", true)]
    [InlineData("Friend", false)]
    public void AFriendsSwordTenBonesDownHurtsItOnlyWhenTaggedEnemy(string tag, bool hurt)
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy", tag), new Vector3(0f, 0f, 40f));
        Host.Run(1);
        GameObject friend = Live(Make("Friend", tag: "Friend"));
        // The sword sits nine levels under the Friend object.
        Collider sword = Thing("SwordF", Placeholders.Path(friend.transform, "1/2/3/4/5/6/7/8/9").transform);

        orc.SendMessage("OnTriggerEnter", sword);

        // Tagged Enemy, the orc takes Damage, plays damageSound2 and gives the manager exp; tagged
        // Friend, none of these happen.
        Assert.Equal(hurt, Set(orc, "Damage"));
        Assert.Equal(hurt, Played("damageSound2"));
        Assert.Equal(hurt, manager.exp > 0f);
    }

    [Fact]
    public void ATaggedFriendsSwordHurtsEnemyA2AndEnemyA3ByTheAttackPoint()
    {
        GameObject friend = Spawn(MeleeEnemies.A2("OrcEnemy", "Friend"), new Vector3(0f, 0f, 40f));
        GameObject[] enemies = { Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 42f)), Spawn(MeleeEnemies.A3("OrcEnemy"), new Vector3(100f, 0f, 100f)) };
        Host.Run(1);

        // The friend orc's own sword box touches each enemy, and both an EnemyA2 and an EnemyA3
        // drop from 100 by the attack point.
        foreach (GameObject enemy in enemies)
            enemy.SendMessage("OnTriggerEnter", Box(friend, "ORK_RightHand/Sword/Sword"));

        Assert.All(enemies, enemy => Assert.Equal(100f - GameManager1.currentAttackPoint, Health(enemy)));
    }

    [Fact]
    public void TaggedFriendItTurnsOnTheNearestEnemy()
    {
        GameObject friend = Spawn(MeleeEnemies.A2("OrcEnemy", "Friend"), new Vector3(0f, 0f, 20f));
        // Foes sit 8 ahead and 4 to the side; after 0.2 s the friend faces the nearer one along
        // +x, within 5 degrees.
        foreach (Vector3 at in new[] { new Vector3(0f, 0f, 28f), new Vector3(4f, 0f, 20f) })
            Live(Make("Foe", tag: "Enemy")).transform.position = at;

        Host.RunSeconds(0.2f);

        Assert.True(Vector3.Angle(friend.transform.forward, Vector3.right) < 5f);
    }

    [Fact]
    public void TaggedFriendTurnsOnAFartherEnemyOnceTheNearestIsGone()
    {
        GameObject friend = Spawn(MeleeEnemies.A2("OrcEnemy", "Friend"), new Vector3(0f, 0f, 20f));
        GameObject near = Live(Make("Foe", tag: "Enemy"));
        near.transform.position = new Vector3(4f, 0f, 20f);
        Live(Make("Foe", tag: "Enemy")).transform.position = new Vector3(0f, 0f, 28f);
        Host.RunSeconds(0.2f);
        // The nearer foe is removed after the friend has faced it, and 0.2 s later the friend
        // faces the one 8 ahead.
        UnityEngine.Object.Destroy(near);

        Host.RunSeconds(0.2f);

        Assert.True(Vector3.Angle(friend.transform.forward, new Vector3(0f, 0f, 28f) - friend.transform.position) < 5f);
    }

    [Fact]
    public void OnceItsHealthIsDeadItStopsAndPlaysDeath()
    {
        GameObject orc = Spawn(MeleeEnemies.A2("OrcEnemy"), new Vector3(0f, 0f, 6f));
        Host.RunSeconds(0.5f);
        // Killed after 0.5 s of chasing. The agent destination is noted a frame later, then the
        // player moves and BoxOn is sent.
        orc.GetComponent<EnemyHealth>().Kill();
        Host.Run(1);
        Vector3 heading = Agent(orc).destination;
        player.transform.position = new Vector3(8f, 0f, 0f);
        orc.SendMessage("BoxOn");

        Host.RunSeconds(0.5f);

        // Death plays, the destination ignores the player's move and the sword box stays closed
        // despite BoxOn.
        Assert.True(Set(orc, "Death"));
        Assert.Equal(heading, Agent(orc).destination);
        Assert.False(Box(orc, "Sword/Sword").enabled);
    }
}
