/*
 * Tests drive a BossKnight spawned from a prefab through frames advanced by Host, in a scene with
 * a game manager, a camera, a player at the origin and often a far friend, and check its animator
 * bools, agent settings, position, materials, colliders, sounds, spawned clones and health.
 * BossTest gives the setup and helpers, and Scene must run before Boss so the manager and player
 * exist when the boss starts. Many tests first call Ready, which waits until the boss walks. Fight
 * keeps the boss moving between near and far from an attacking player, ends each rolled action
 * with animation messages and collects the actions, so a test can stop in a chosen action and then
 * probe it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>A boss in a scene with the GameManager, the camera and the player at the origin.</summary>
public abstract class BossTest : SceneTest
{
    /// <summary>
    /// Set by Scene; GCountPlus on it is how a test ends the game.
    /// </summary>
    protected GameManager1 manager;
    protected GameObject player;

    /// <summary>
    /// A large startDelay, such as 100, keeps the game from starting while the test runs. With the
    /// player at the origin, a boss's z is its distance from the player.
    /// </summary>
    protected void Scene(float startDelay = 0.1f)
    {
        manager = Manager(startDelay);
        PlayerScene.Camera(Vector3.zero);
        player = PlayerScene.Player(Vector3.zero);
    }

    protected static GameObject Spawn(GameObject prefab, Vector3 at) => UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);

    /// <summary>
    /// The Friend tag and a capsule collider let the boss find this object as a target and bump
    /// into it.
    /// </summary>
    protected static GameObject Friend(Vector3 at)
    {
        GameObject friend = Make("Friend", tag: "Friend");
        friend.transform.position = at;
        Add<CapsuleCollider>(friend);
        return Live(friend);
    }

    /// <summary>Runs frames until done holds, at most seconds; true if it came.</summary>
    protected static bool RunUntil(Func<bool> done, float seconds = 30f)
    {
        // Steps by Time.deltaTime, so with 0.02 s frames a limit of 8 s allows up to 400 frames.
        // done is checked before each frame and once more after the loop, so a condition reached
        // on the last frame still counts.
        for (float t = 0f; t < seconds; t += Time.deltaTime)
        {
            if (done())
                return true;
            Host.Run(1);
        }
        return done();
    }

    /// <summary>The triggers set on an animator since the last call, cleared as the state machine
    /// would take them.</summary>
    protected static IEnumerable<string> Taken(Animator anim, params string[] names)
    {
        // ToArray is needed: Where is lazy, and once the bools are cleared a deferred query would
        // find none of them. Clearing means the next call reports only triggers set after this
        // one.
        string[] set = names.Where(anim.GetBool).ToArray();
        foreach (string name in set)
            anim.SetBool(name, false);
        return set;
    }

    protected static bool Played(string clip) => Host.Sounds.Any(s => s.name == clip);

    /// <summary>
    /// Counts by exact name, so spawned effects are counted through their "(Clone)" names.
    /// </summary>
    protected static int Count(string name) => UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsSortMode.None).Count(t => t.name == name);

    protected static Collider Trail(GameObject player) => player.transform.Find("SwordTrail").GetComponent<Collider>();
}

public class BossKnightTests : BossTest
{
    private const string Sword = Bosses.RightHand + "/SwordA";
    /// <summary>
    /// The animator bools the boss sets when it picks an action; Fight and the roll test compare
    /// what was seen against this full list.
    /// </summary>
    private static readonly string[] Actions =
        { "Fire", "Combo", "Combo2", "Shield", "Dodge", "DodgeL", "DodgeR", "Foward", "Right", "Left", "Back", "BackL", "BackR" };

    /// <summary>
    /// Messages sent after an action is taken, as its clip's end events would, so the boss can
    /// choose again.
    /// </summary>
    private static readonly string[] Ends = { "AttackDelay", "ShieldE", "DodgeA", "BackA" };

    private GameObject boss;
    private BossKnight knight;
    private Animator anim;
    private EnemyHealth health;

    private void Boss(Vector3 at)
    {
        boss = Spawn(Bosses.Knight(), at);
        knight = boss.GetComponent<BossKnight>();
        anim = boss.GetComponent<Animator>();
        health = boss.GetComponent<EnemyHealth>();
    }

    private T Part<T>(string path) => boss.transform.Find(path).GetComponent<T>();

    /// <summary>Runs until the boss first walks: the game has begun and its Ready wait is over.</summary>
    private bool Ready() => RunUntil(() => anim.GetBool("Walk"), 8f);

    [Fact]
    public void RollsItsStatsAndDressesInItsMaterialsAtStart()
    {
        Scene();
        Boss(new Vector3(0f, 0f, 15f));
        // One frame lets Start roll the stats and set the materials.
        Host.Run(1);

        Assert.InRange(knight.AttackReturn(), 25f, 65f);
        Assert.InRange(knight.DefenseReturn(), 0.2f, 1f);
        // The five body renderers, in this order, must hold bossM1's materials.
        Assert.Equal(knight.bossM1, new[] { "Armor", "Body", "Feet", "Head", "Leg" }.Select(s => Part<SkinnedMeshRenderer>("Sci_Fi_03_" + s).material));
        Assert.Same(knight.bossM3, Part<MeshRenderer>(Bosses.RightHand + "/SwordB").material);
        Assert.False(Part<BoxCollider>(Sword).enabled);
        Assert.False(Part<Tiny.Trail>(Bosses.RightHand + "/SwordB").enabled);
        Assert.False(knight.dodgeSystem.activeSelf);
    }

    [Fact]
    public void FallsUntilGroundedBeforeTheGameStarts()
    {
        // Start delay 100 keeps the game from starting, so only the grounding is tested: a boss
        // dropped from y 4 is at 0 after one frame.
        Scene(100f);
        Boss(new Vector3(0f, 4f, 15f));
        Host.Run(1);

        Assert.Equal(0f, boss.transform.position.y);
        Assert.True(boss.GetComponent<NavMeshAgent>().enabled);
        Assert.True(boss.GetComponent<Rigidbody>().isKinematic);
    }

    [Theory]
    [InlineData(1f, false, 5f, true)]
    [InlineData(1f, false, 4.9f, false)]
    [InlineData(8f, false, 7.9f, false)]
    [InlineData(1f, true, 6f, false)]
    public void ActsOnceTheGameHasStartedIsNotOverAndReadyHasWaited5s(float startDelay, bool over, float seconds, bool acts)
    {
        // Traced rows: 5.1 s after spawn with start delay 1 it acts, but 5.0 s is one frame short;
        // with start delay 8 the game has not begun at 8.0 s; an ended game stops it even after
        // 6.1 s.
        Scene(startDelay);
        Friend(new Vector3(0f, 0f, 60f));
        Boss(new Vector3(0f, 0f, 15f));
        if (over)
            manager.GCountPlus();
        // The extra 0.1 s is a margin over the row's seconds.
        Host.RunSeconds(seconds + 0.1f);

        Assert.Equal(acts, anim.GetBool("Walk"));
        // Acting is also checked by movement: toward the player means z drops below 15.
        Assert.Equal(acts, boss.transform.position.z < 15f);
    }

    [Theory]
    [InlineData(15f, 40f, -1)]
    [InlineData(15f, 25f, 1)]
    [InlineData(22f, 45f, 0)]
    public void ChasesTheNearerOfPlayerAndFriendWithin20(float bossZ, float friendZ, int way)
    {
        // Rows: at 15 with the friend at 40 the player is nearer, so z falls (-1); with the friend
        // at 25 the friend is 10 away, so z rises (1); at 22 with the friend at 45 both are beyond
        // 20, so it stays (0). Rounding to one decimal absorbs tiny drift.
        Scene();
        Friend(new Vector3(0f, 0f, friendZ));
        Boss(new Vector3(0f, 0f, bossZ));
        Host.RunSeconds(6f);

        Assert.Equal(way, Math.Sign(Math.Round(boss.transform.position.z - bossZ, 1)));
    }

    [Fact]
    public void WithNoFriendItStillFindsAndChasesThePlayer()
    {
        Scene();
        Boss(new Vector3(0f, 0f, 15f));
        Host.RunSeconds(7f);

        Assert.True(boss.transform.position.z < 14f);
    }

    [Theory]
    [InlineData(4f, 1f)]
    [InlineData(6f, 3f)]
    [InlineData(9f, 5f)]
    public void FollowsAtWalkRunOrSprintSpeedByDistanceAndStopsAt3(float distance, float speed)
    {
        // Rows: 4 away gives speed 1, 6 gives 3, 9 gives 5, and every row stops at 3.
        Scene();
        Friend(new Vector3(0f, 0f, 60f));
        Boss(new Vector3(0f, 0f, distance));
        Assert.True(Ready());

        NavMeshAgent agent = boss.GetComponent<NavMeshAgent>();
        Assert.Equal(speed, agent.speed);
        Assert.Equal(3f, agent.stoppingDistance);
    }

    /// <summary>Fights beside an attacking player, the host ending each action as its clip would,
    /// until the action stop begins; returns the actions seen.</summary>
    private HashSet<string> Fight(float seconds, string stop = null)
    {
        // A null stop is never in seen, so the loop then runs the full seconds.
        var seen = new HashSet<string>();
        Friend(new Vector3(0f, 0f, 60f));
        Boss(new Vector3(0f, 0f, 2.5f));
        Ready();
        for (float t = 0f; t < seconds && !seen.Contains(stop); t += Time.deltaTime)
        {
            // Each frame sets the boss ahead of the player: 1 away in the first second of every
            // two, 6 away in the next, so near and far choices both come up.
            boss.transform.position = player.transform.position + new Vector3(0f, 0f, t % 2f < 1f ? 1f : 6f);
            Host.Press(KeyCode.Joystick1Button0);
            Host.Run(1);
            Host.Release(KeyCode.Joystick1Button0);
            string[] taken = Taken(anim, Actions).ToArray();
            seen.UnionWith(taken);
            // Nothing is sent when nothing was taken. Once stop is seen only BackA goes, so the
            // stop action is left running for the caller to probe; otherwise every end message
            // closes whatever began.
            foreach (string end in taken.Length == 0 ? new string[0] : seen.Contains(stop) ? new[] { "BackA" } : Ends)
                boss.SendMessage(end);
        }
        return seen;
    }

    [Fact]
    public void RollsFireShieldDodgesStepsAndTheLunge()
    {
        Scene();
        // Sorted on both sides because a HashSet has no defined order.
        Assert.Equal(Actions.OrderBy(a => a), Fight(60f).OrderBy(a => a));
    }

    [Theory]
    [InlineData("Foward", 0.26f, 0f)]
    [InlineData("Dodge", -0.5f, 0f)]
    [InlineData("DodgeL", 0f, -0.5f)]
    [InlineData("DodgeR", 0f, 0.5f)]
    public void MovesItselfEachStepOfADodgeOrTheLunge(string action, float forward, float right)
    {
        Scene();
        Assert.Contains(action, Fight(60f, action));
        Vector3 at = boss.transform.position;
        Transform turned = boss.transform;
        (Vector3 f, Vector3 r) = (turned.forward, turned.right);
        Host.Run(1);

        Vector3 moved = boss.transform.position - at;
        // Traced expectations: the lunge moves 0.26 forward in one frame, Dodge 0.5 back, DodgeL
        // 0.5 left and DodgeR 0.5 right, to one decimal.
        Assert.Equal(forward, Vector3.Dot(moved, f), 1);
        Assert.Equal(right, Vector3.Dot(moved, r), 1);
        Assert.Same(knight.bossM2, Part<SkinnedMeshRenderer>("Sci_Fi_03_Armor").material);
        Assert.False(boss.GetComponent<CharacterController>().enabled);
    }

    [Fact]
    public void AnimationEventsSwitchCollidersAndTrailsPlaySoundsAndSpawnEffects()
    {
        Scene();
        Friend(new Vector3(0f, 0f, 60f));
        Boss(new Vector3(0f, 0f, 15f));
        Ready();
        string[] parts = { Sword, Bosses.LeftHand + "/Shield", Bosses.Foot };
        string blade = Bosses.RightHand + "/SwordB";
        // The on-messages turn on the sword, shield and foot colliders, the blade trails and the
        // dodge system, play two sounds and spawn one of each effect.
        foreach (string e in new[] { "BoxOn", "SBoxOn", "FootBOn", "SwordP", "FootP", "Effect", "Slash1", "Mat" })
            boss.SendMessage(e);
        Host.Run(1);

        Assert.All(parts, p => Assert.True(Part<Collider>(p).enabled));
        Assert.True(Part<Tiny.Trail>(blade).enabled && Part<TrailsFX.TrailEffect>(blade).enabled && knight.dodgeSystem.activeSelf);
        Assert.True(Played("swordSwingSound") && Played("footSound"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "bossBlade(Clone)", "bossBlade2(Clone)", "crackEffect(Clone)" }.Select(Count));
        foreach (string e in new[] { "BoxOff", "SBoxOff", "FootBOff", "DodgeA" })
            boss.SendMessage(e);
        // The 2 s let the spawned clones go, so all three counts fall to 0.
        Host.RunSeconds(2f);

        Assert.All(parts, p => Assert.False(Part<Collider>(p).enabled));
        Assert.False(Part<Tiny.Trail>(blade).enabled || Part<TrailsFX.TrailEffect>(blade).enabled || knight.dodgeSystem.activeSelf);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "bossBlade(Clone)", "bossBlade2(Clone)", "crackEffect(Clone)" }.Select(Count));
    }

    [Fact]
    public void BoxOffIsIgnoredBeforeTheGameStarts()
    {
        Scene(100f);
        Boss(new Vector3(0f, 0f, 15f));
        Host.Run(1);
        boss.SendMessage("BoxOn");
        boss.SendMessage("BoxOff");

        // Before the start BoxOn still enables the sword collider, but BoxOff leaves it on.
        Assert.True(Part<Collider>(Sword).enabled);
    }

    private Collider PlayerSword() => player.transform.Find(PlayerScene.Hand + "/Sword/Sword").GetComponent<Collider>();

    [Fact]
    public void SwordHitsDamageItThroughEnemyHealthOncePerDamageOffThenItPlaysDeath()
    {
        Scene();
        Boss(new Vector3(0f, 0f, 15f));
        Host.Run(1);
        // The second hit arrives before any DamageOff, so only one counts: one sword hit costs 20,
        // leaving 80.
        knight.EnemyHit(PlayerSword().gameObject);
        knight.EnemyHit(PlayerSword().gameObject);

        Assert.Equal(80f, health.ReturnHealth());
        Assert.True(anim.GetBool("Damage"));
        // Four more hits, each after DamageOff, make five in all: 5 × 20 takes the 100 health to
        // 0.
        for (int i = 0; i < 4; i++)
        {
            boss.SendMessage("DamageOff");
            knight.EnemyHit(PlayerSword().gameObject);
        }
        // Cleared first so the check below proves the next frame sets Death again.
        anim.SetBool("Death", false);
        Host.Run(1);

        Assert.True(health.KillOnce());
        Assert.True(anim.GetBool("Death"));
    }

    [Fact]
    public void TrailHitsDamageLessItsDefenceSwitchTheTrailOffAndGiveTheGunStaminaBonus()
    {
        Scene();
        Boss(new Vector3(0f, 0f, 15f));
        Host.Run(1);
        // Two StaminaMinus2 messages go to the player before the hits; after them the gun stamina
        // bar's fill must be 1.
        player.SendMessage("StaminaMinus2");
        player.SendMessage("StaminaMinus2");
        Collider trail = Trail(player);
        trail.enabled = true;
        knight.EnemyHit2(boss.transform.position, trail.gameObject);
        knight.EnemyHit2(boss.transform.position, trail.gameObject);

        // Trail damage is 20 less the rolled defence; defence 0.5, for example, gives 19.5 and
        // leaves 80.5. The second back-to-back hit adds nothing, but one 0.3 s later counts even
        // though trail.enabled is still false.
        float hit = 20f - knight.DefenseReturn();
        Assert.Equal(100f - hit, health.ReturnHealth(), 3);
        Assert.False(trail.enabled);
        Assert.Equal(1f, player.GetComponent<PlayerAction>().gunStaminaBar.fill);
        Host.RunSeconds(0.3f);
        knight.EnemyHit2(boss.transform.position, trail.gameObject);
        Assert.Equal(100f - 2f * hit, health.ReturnHealth(), 3);
    }

    [Fact]
    public void WhileShieldingSwordHitsBreakAndTrailHitsAreBlocked()
    {
        Scene();
        // Fight stops with Shield running, since only BackA is sent once it is seen.
        Assert.Contains("Shield", Fight(60f, "Shield"));
        knight.EnemyHit(PlayerSword().gameObject);

        Assert.True(anim.GetBool("Break") && Played("blockSound"));
        Assert.Equal(1, Count("bladeEffect(Clone)"));
        Host.RunSeconds(0.3f);
        // After 0.3 s and DamageOff, a trail hit must show the shield damage bool and cost no
        // health.
        boss.SendMessage("DamageOff");
        knight.EnemyHit2(boss.transform.position, Trail(player).gameObject);

        Assert.True(anim.GetBool("SDamage"));
        Assert.Equal(100f, health.ReturnHealth());
    }

    [Fact]
    public void BumpingAFriendMakesItDodgeBack()
    {
        Scene();
        Collider friend = Friend(new Vector3(0f, 0f, 60f)).GetComponent<Collider>();
        Boss(new Vector3(0f, 0f, 15f));
        Ready();
        (Vector3 at, Vector3 back) = (boss.transform.position, -boss.transform.forward);
        // The Collision is built with the friend's collider and sent directly.
        boss.SendMessage("OnCollisionEnter", new Collision(friend));

        Assert.True(Played("effectSound") && anim.GetBool("Dodge") && !anim.GetBool("Walk"));
        Host.Run(1);
        // The dodge back moves it 0.45 to 0.65 along its facing from before the bump in one frame.
        Assert.InRange(Vector3.Dot(boss.transform.position - at, back), 0.45f, 0.65f);
    }
}
