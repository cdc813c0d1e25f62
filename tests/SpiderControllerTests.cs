/*
 * Drives a SpiderController boss, the battle mech built by Bosses, in a fight with the player. It
 * checks landing, chasing, firing, sweeps, shields, jumps, dashes, fuel, stamina, trail damage and
 * what destroys the mech. Spider must run first: it builds the scene with a start delay and spawns
 * the mech at a distance from the player that decides which moves come up. Fight runs frames until
 * a condition holds, sending the end events the gun and jump clips would. Stat and SetStat read
 * and write private float fields by reflection to inspect or shorten timers and resources.
 */
using System.Linq;
using System.Reflection;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class SpiderControllerTests : BossTest
{
    private GameObject mech;
    private SpiderController spider;
    private Animator anim;
    private EnemyHealth health;

    private void Spider(Vector3 at, float startDelay = 0.1f)
    {
        Scene(startDelay);
        mech = Spawn(Bosses.BattleMech(), at);
        spider = mech.GetComponent<SpiderController>();
        anim = mech.GetComponent<Animator>();
        health = mech.GetComponent<EnemyHealth>();
    }

    /// <summary>
    /// GetField returns null for a missing name, so a wrong name, or a field that is not a float,
    /// throws here.
    /// </summary>
    private float Stat(string name) => (float)typeof(SpiderController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spider);

    private void SetStat(string name, float value) =>
        typeof(SpiderController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spider, value);

    /// <summary>Runs the fight until done holds, the host ending each gun burst and jump as their
    /// clips would.</summary>
    private bool Fight(System.Func<bool> done, float seconds = 60f) => RunUntil(() =>
    {
        if (Taken(spider.leftHand.GetComponent<Animator>(), "Fire").Any())
            mech.SendMessage("FireDelay");
        if (Taken(anim, "Jump3").Any())
            mech.SendMessage("JumpDelay");
        return done();
    }, seconds);

    /// <summary>
    /// World position of a gun found by its path under the mech, where its missile is expected to
    /// appear.
    /// </summary>
    private Vector3 Gun(string path) => mech.transform.Find(path).position;

    [Fact]
    public void LandsAndShowsItsBody()
    {
        Spider(new Vector3(0f, 3f, 60f));
        GameObject body = mech.transform.Find("BH_Mech-LP").gameObject;
        // Before the first frame the body, shield and jump sound are all inactive. One frame drops
        // the mech from y = 3 to 0, shows the body and hands movement to a kinematic rigidbody and
        // an enabled NavMeshAgent.
        Assert.False(body.activeSelf || spider.shield.activeSelf || spider.jumpSound.activeSelf);
        Host.Run(1);

        Assert.Equal(0f, mech.transform.position.y);
        Assert.True(body.activeSelf && mech.GetComponent<NavMeshAgent>().enabled && mech.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ChasesThePlayer()
    {
        Spider(new Vector3(0f, 0f, 60f));
        Host.RunSeconds(1f);

        // Starting 60 units out, one second of chasing leaves the mech between 45 and 52.
        Assert.InRange(mech.transform.position.z, 45f, 52f);
        Assert.True(anim.GetBool("Walk"));
    }

    [Fact]
    public void TheFireEventSpawnsMissilesAtBothGunsForOneAndAHalfSeconds()
    {
        Spider(new Vector3(0f, 0f, 60f));
        Host.Run(1);
        mech.SendMessage("Fire");

        // Exactly two missiles exist, one at each gun in GunA then GunB order, and none remain
        // after 1.5 seconds.
        Vector3[] missiles = UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsSortMode.None)
            .Where(t => t.name == "missile(Clone)").Select(t => t.position).ToArray();
        Assert.Equal(new[] { Gun(Bosses.GunA), Gun(Bosses.GunB) }, missiles);
        Assert.True(Played("attackSound"));
        Host.RunSeconds(1.5f);
        Assert.Equal(0, Count("missile(Clone)"));
    }

    [Fact]
    public void RollsGunBurstsSweepsShieldsStrafesAndJumps()
    {
        Spider(new Vector3(0f, 0f, 45f));
        // Each flag latches once its sign shows in any frame, and a disabled body animator counts
        // as a sweep.
        bool burst = false, sweep = false, shield = false, right = false, left = false, jump = false;
        Fight(() =>
        {
            burst |= spider.rightHand.GetComponent<Animator>().GetBool("Fire");
            sweep |= !anim.enabled;
            shield |= spider.shield.activeSelf;
            right |= anim.GetBool("Right");
            left |= anim.GetBool("Left");
            jump |= anim.GetBool("Jump");
            return burst && sweep && shield && right && left && jump;
        });

        Assert.Equal(new[] { true, true, true, true, true, true }, new[] { burst, sweep, shield, right, left, jump });
    }

    [Fact]
    public void ASweepTurnsTheBodyAndFiresUntilItEnds()
    {
        Spider(new Vector3(0f, 0f, 45f));
        Assert.True(Fight(() => !anim.enabled));
        Quaternion turned = spider.mechBody.transform.localRotation;
        // 1.4 seconds into the sweep two missiles exist and the body's local rotation has changed.
        // The body animator comes back on within five more seconds.
        Host.RunSeconds(1.4f);

        Assert.Equal(2, Count("missile(Clone)"));
        Assert.False(spider.mechBody.transform.localRotation == turned);
        Assert.True(RunUntil(() => anim.enabled, 5f));
    }

    [Fact]
    public void ItShieldsFor2s()
    {
        Spider(new Vector3(0f, 0f, 45f));
        Assert.True(Fight(() => spider.shield.activeSelf));
        Assert.True(Played("shieldSound"));
        Host.RunSeconds(1.9f);
        Assert.True(spider.shield.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.False(spider.shield.activeSelf);
    }

    [Fact]
    public void APowerJumpCarriesItForwardUntilJumpDelay()
    {
        Spider(new Vector3(0f, 0f, 45f));
        Assert.True(Fight(() => anim.GetBool("Jump")));
        // Progress is measured along the facing at the jump's start, and at 21 units a second,
        // half a second gives 10.5.
        Vector3 at = mech.transform.position, forward = mech.transform.forward;
        Host.RunSeconds(0.5f);

        Assert.Equal(21f * 0.5f, Vector3.Dot(mech.transform.position - at, forward), 1);
        Assert.True(spider.jumpSound.activeSelf && anim.GetBool("Jump2") && !mech.GetComponent<CharacterController>().enabled);
        // Sending JumpDelay by hand ends the jump: the sound goes off and the CharacterController
        // and agent come back on.
        mech.SendMessage("JumpDelay");
        Assert.False(spider.jumpSound.activeSelf);
        Assert.True(mech.GetComponent<CharacterController>().enabled && mech.GetComponent<NavMeshAgent>().enabled);
    }

    [Theory]
    [InlineData(20f, "Run", -1)]
    [InlineData(45f, "Back", 1)]
    public void DashesForwardAtThePlayerAndBackAway(float z, string dash, int way)
    {
        // At 20 units the mech runs in, so the distance shrinks (sign −1). At 45 it backs off, so
        // the distance grows (sign 1).
        Spider(new Vector3(0f, 0f, z));
        Assert.True(Fight(() => anim.GetBool(dash)));
        float from = Vector3.Distance(mech.transform.position, player.transform.position);
        Host.RunSeconds(0.5f);

        Assert.Equal(way, System.Math.Sign(Vector3.Distance(mech.transform.position, player.transform.position) - from));
    }

    /// <summary>No call left over from an earlier dash or step ends the next one at once.</summary>
    [Theory]
    [InlineData(40f, "Run")]
    [InlineData(30f, "Right")]
    [InlineData(20f, "Left")]
    public void ADashOrStepCanStartAgainWithin2sOfTheLastOnesEnd(float z, string move)
    {
        Spider(new Vector3(0f, 0f, z));
        // gap counts frames since the move was last on and starts at 99. again is true on a frame
        // where the move turns on while gap is below 100.
        int gap = 99;
        bool was = false;
        Assert.True(Fight(() =>
        {
            bool on = anim.GetBool(move), again = on && !was && gap < 100;
            gap = on ? 0 : gap + 1;
            was = on;
            return again;
        }));
    }

    [Fact]
    public void AfterABackDashItsAgentWalksAgain()
    {
        Spider(new Vector3(0f, 0f, 45f));
        NavMeshAgent agent = mech.GetComponent<NavMeshAgent>();
        // The back dash must begin and then end, after which the agent is enabled again within one
        // second.
        Assert.True(Fight(() => anim.GetBool("Back")));
        Assert.True(Fight(() => !anim.GetBool("Back")));
        Assert.True(Fight(() => agent.enabled, 1f));
    }

    [Fact]
    public void WhenItsHuntTimerRunsOutItRepositionsNearItsTarget()
    {
        Spider(new Vector3(40f, 0f, 45f));
        player.transform.position = new Vector3(40f, 0f, 0f);
        // Shrinking the private delay to 0.01 makes the hunt timer run out almost at once. The
        // test waits until the field rises above one second again, then expects the agent's
        // destination within 10 units of the player.
        SetStat("cacheChangePositionDelay", 0.01f);
        Assert.True(Fight(() => Stat("cacheChangePositionDelay") > 1f));

        Assert.InRange(Vector3.Distance(mech.GetComponent<NavMeshAgent>().destination, player.transform.position), 0f, 10f);
    }

    [Fact]
    public void SpendsFuelAndStopsToRegainItWhenEmpty()
    {
        Spider(new Vector3(0f, 0f, 90f));
        // One second of moving from 90 units out leaves 99 fuel.
        Host.RunSeconds(1f);
        Assert.Equal(99f, Stat("fuel"), 1);
        // Setting fuel near zero empties it on the next frame, which turns Fuel on and the agent
        // off. Between 10 and 12.5 seconds later, fuel is back at 100 and the agent is on.
        SetStat("fuel", 0.01f);
        Host.Run(1);

        Assert.True(anim.GetBool("Fuel"));
        Assert.False(mech.GetComponent<NavMeshAgent>().enabled);
        Host.RunSeconds(10f);
        Assert.True(anim.GetBool("Fuel"));
        Assert.True(RunUntil(() => !anim.GetBool("Fuel"), 2.5f));
        Assert.Equal(100f, Stat("fuel"));
        Assert.True(mech.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void BurstsAndShieldsSpendStaminaThatRegainsWhenSpent()
    {
        Spider(new Vector3(0f, 0f, 45f));
        // Starting from 10 stamina, the first spend leaves 2, a cost of 8. A second later stamina
        // is between 30 and 40, and it reaches exactly 100 within 2.5 more seconds.
        SetStat("stamina", 10f);
        Assert.True(Fight(() => Stat("stamina") < 10f));
        Assert.Equal(2f, Stat("stamina"));
        Host.RunSeconds(1f);
        Assert.InRange(Stat("stamina"), 30f, 40f);
        Assert.True(RunUntil(() => Stat("stamina") == 100f, 2.5f));
    }

    [Fact]
    public void BeyondHundredUnitsItFollowsADummyFromAbove()
    {
        // At 120 units from the player the mech hovers 8 units above the dummy at z = 130. After
        // more than ten seconds in all it walks again.
        Spider(new Vector3(0f, 0f, 120f));
        GameObject dummy = Make("Dummy", tag: "Dummy");
        dummy.transform.position = new Vector3(0f, 0f, 130f);
        Live(dummy);
        Host.RunSeconds(5f);

        Assert.Equal(new Vector3(0f, 8f, 130f), mech.transform.position);
        Host.RunSeconds(5.1f);
        Assert.True(anim.GetBool("Walk"));
    }

    [Fact]
    public void TrailHitsDamageIt5OnceAQuarterSecondOr2Point5Shielded()
    {
        Spider(new Vector3(0f, 0f, 45f));
        // Two hits in one frame take only 5 (100 to 95) and switch the trail collider off. Once
        // 0.3 seconds have passed and the shield is up, a hit takes 2.5.
        Collider trail = Trail(player);
        Host.Run(1);
        spider.EnemyHit2(mech.transform.position, trail.gameObject);
        spider.EnemyHit2(mech.transform.position, trail.gameObject);

        Assert.Equal(95f, health.ReturnHealth());
        Assert.False(trail.enabled);
        Host.RunSeconds(0.3f);
        Assert.True(Fight(() => spider.shield.activeSelf));
        spider.EnemyHit2(mech.transform.position, trail.gameObject);
        Assert.Equal(92.5f, health.ReturnHealth());
        Assert.True(Played("damageSound2") && Played("shieldSound"));
    }

    [Fact]
    public void ShieldDamageHealsItBy50WithTheShieldFlash()
    {
        Spider(new Vector3(0f, 0f, 45f));
        Host.Run(1);
        spider.EnemyHit2(mech.transform.position, Trail(player).gameObject);
        // ShieldDamage after a 5-point hit raises health from 95 to 145 and turns the rim red, and
        // the rim is green again within 0.3 seconds.
        mech.SendMessage("ShieldDamage");

        Material rim = spider.shield.GetComponent<Renderer>().material;
        Assert.Equal(145f, health.ReturnHealth());
        Assert.Equal(Color.red, rim.GetColor("_RimColor"));
        Assert.True(Played("shieldDamageSound"));
        Host.RunSeconds(0.3f);
        Assert.Equal(Color.green, rim.GetColor("_RimColor"));
    }

    [Theory]
    [InlineData("OnTriggerEnter", "Base", 100f, true)]
    [InlineData("OnCollisionEnter", "Build", 100f, true)]
    [InlineData("OnCollisionEnter", "Build", 0.1f, false)]
    [InlineData("OnTriggerEnter", "Build", 100f, false)]
    public void ABaseTouchDestroysItAndSoDoesABuildCollisionBeforeTheStart(string contact, string tag, float startDelay, bool destroyed)
    {
        // A Base trigger destroys the mech whatever the start delay. A Build collision destroys it
        // only while the 100-second delay is running, not once the 0.1-second one has passed, and
        // a Build trigger does not destroy it.
        Spider(new Vector3(0f, 0f, 45f), startDelay);
        Host.RunSeconds(0.2f);
        Collider other = Add<BoxCollider>(Live(Make(tag, tag: tag)));
        // Triggers get the Collider and collisions a Collision, matching what each handler takes.
        mech.SendMessage(contact, contact == "OnTriggerEnter" ? (object)other : new Collision(other));
        Host.Run(1);

        Assert.Equal(destroyed, mech == null);
    }

    [Fact]
    public void ItsFootstepAndHomingSoundEventsPlayTheirClips()
    {
        Spider(new Vector3(0f, 0f, 45f));
        Host.Run(1);
        foreach (string e in new[] { "FootP", "FootP2", "AttackH" })
            mech.SendMessage(e);

        Assert.Equal(new[] { "walkSound", "walkSound2", "homingSound" }, Host.Sounds.Select(s => s.name));
    }
}
