/*
 * Exercises DogController1 on clones of the creature prefab, with a game manager and, where
 * needed, a camera and player made through PlayerScene. The tests advance it by frames and seconds
 * through Host and also send its message and trigger methods directly. They then read its target,
 * facing, current clip, animator parameters, health, sounds and spawned effects. The cases cover
 * hunting and attacking the player, falling back to the nearest Friend, damage from swords, mines,
 * the player's trail and flames, shield blocks, the time-sword freeze, bat time, the claw boxes
 * and the front-wall check.
 */
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DogController1Tests : SceneTest
{
    /// <summary>
    /// Every test starts with a game manager made with 0.1, the same value MeleeTest passes to
    /// Manager as its start delay.
    /// </summary>
    public DogController1Tests() => Manager(0.1f);

    private static GameObject Player(Vector3 position)
    {
        // The camera is placed before the player, at the same point.
        PlayerScene.Camera(position);
        return PlayerScene.Player(position);
    }

    /// <summary>The creature cloned from its prefab, after its first frame.</summary>
    private static DogController1 Creature()
    {
        GameObject creature = Object.Instantiate(Robots.Creature(), Vector3.zero, Quaternion.identity);
        Host.Run(1);
        return creature.GetComponent<DogController1>();
    }

    private static GameObject Tagged(string tag, Vector3 position = default)
    {
        // The object's name is its tag, and it is positioned before being made live.
        GameObject go = Make(tag, tag: tag);
        go.transform.position = position;
        return Live(go);
    }

    /// <summary>
    /// A tagged box collider, handed to the creature's OnTriggerEnter as the thing that touched it.
    /// </summary>
    private static Collider Touch(string tag) => Add<BoxCollider>(Tagged(tag));

    private static float Health(DogController1 dog) => dog.GetComponent<EnemyHealth>().ReturnHealth();

    /// <summary>
    /// Name of the first clip on animator layer 0, read as the creature's current state.
    /// </summary>
    private static string State(DogController1 dog) =>
        dog.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name;

    [Fact]
    public void HuntsThePlayerTurningToItAndCrossFadesToAnAttackOnItsCooldown()
    {
        GameObject player = Player(new Vector3(4f, 0f, 0f));
        DogController1 dog = Creature();

        // With the player 4 units along x, after 1 s the creature targets it and faces it while
        // still idle; forward.x above 0.9 means within about 26 degrees of +x. By 1.4 s an attack
        // clip is running.
        Host.RunSeconds(1f);
        Assert.Equal(player.transform, dog.Enemytarget());
        Assert.True(dog.transform.forward.x > 0.9f);
        Assert.Equal("Idle", State(dog));
        Host.RunSeconds(0.4f);
        Assert.Contains(State(dog), new[] { "Attack1", "Attack2" });

        // Creature1 holds its attack 3 s, and each blocked try restarts the 1.3 s cooldown.
        dog.GetComponent<Animator>().Play("Idle");
        Host.RunSeconds(3.7f);
        Assert.Equal("Idle", State(dog));
        Host.RunSeconds(0.4f);
        Assert.Contains(State(dog), new[] { "Attack1", "Attack2" });
    }

    [Fact]
    public void InAttackRangeItClosesOnThePlayer()
    {
        GameObject player = Player(new Vector3(5f, 0f, 0f));
        DogController1 dog = Creature();

        // It starts 5 units from the player and must be within 2 of it after 2 s.
        Host.RunSeconds(2f);

        Assert.InRange(Vector3.Distance(dog.transform.position, player.transform.position), 0f, 2f);
    }

    [Fact]
    public void WithoutAPlayerItTargetsTheNearestFriend()
    {
        // The farther friend is made first, 9 ahead, and the nearer one 5 behind, so the choice
        // goes by distance and not by creation order.
        Tagged("Friend", new Vector3(0f, 0f, 9f));
        GameObject near = Tagged("Friend", new Vector3(0f, 0f, -5f));

        Assert.Equal(near.transform, Creature().Enemytarget());
    }

    [Theory]
    [InlineData(10f, true)]
    [InlineData(20f, false)]
    public void TurnsToItsTargetOnlyWithinDetectionRangeAndWanders(float distance, bool turns)
    {
        Player(new Vector3(distance, 0f, 0f));
        DogController1 dog = Creature();

        // At 10 units it turns to face the player along +x and at 20 it does not; in both cases it
        // walks and leaves the origin.
        Host.RunSeconds(1f);

        Assert.Equal(turns, dog.transform.forward.x > 0.9f);
        Assert.True(dog.GetComponent<Animator>().GetBool("Walk"));
        Assert.NotEqual(Vector3.zero, dog.transform.position);
    }

    [Theory]
    [InlineData("BSword")]
    [InlineData("Mine")]
    public void SwordsAndMinesDealDefenseMinusEnemyDefense(string tag)
    {
        // With defense point 25, one touch leaves the creature at 77 health. The hit destroys a
        // mine but leaves a sword in place.
        GameManager1.defensePoint = 25f;
        DogController1 dog = Creature();
        Collider weapon = Touch(tag);

        dog.SendMessage("OnTriggerEnter", weapon);
        Host.Run(1);

        Assert.Equal(77f, Health(dog));
        // Unity's overloaded null check is true once the object has been destroyed.
        Assert.Equal(tag == "Mine", weapon.gameObject == null);
        Assert.Contains(dog.GetComponent<EnemyHealth>().damageSound2, Host.Sounds);
    }

    [Fact]
    public void HitsHoldOffAFifthOfASecondAndItsShieldBlocksSwords()
    {
        GameManager1.defensePoint = 25f;
        DogController1 dog = Creature();
        Collider sword = Touch("BSword");

        dog.SendMessage("OnTriggerEnter", sword);
        // The second touch comes before any time passes and is not counted, so 0.2 s later health
        // is still the 77 left by one hit.
        dog.SendMessage("OnTriggerEnter", sword);
        Host.RunSeconds(0.2f);
        Assert.Equal(77f, Health(dog));

        // With the shield up, a sword touch costs no health but sets SDamage, plays the block
        // sound and spawns the blade effect.
        dog.ShieldOn();
        dog.SendMessage("OnTriggerEnter", sword);
        Assert.Equal(77f, Health(dog));
        Assert.True(dog.GetComponent<Animator>().GetBool("SDamage"));
        Assert.Contains(Host.Sounds, s => s.name == "blockSound");
        Assert.NotNull(GameObject.Find("bladeEffect(Clone)"));
    }

    [Fact]
    public void PlayerSwordHitsAndFlamesDealAttackMinusEnemyDefense()
    {
        GameObject player = Player(new Vector3(0f, 0f, 20f));
        GameManager1.currentAttackPoint = 50f;
        DogController1 dog = Creature();
        Collider trail = player.transform.Find("SwordTrail").GetComponent<Collider>();
        trail.enabled = true;

        // With attack point 50, a trail hit brings health to 52 and switches the trail collider
        // off. A flame particle then takes 8 more, down to 44.
        dog.EnemyHit2(Vector3.zero, trail.gameObject);
        Host.RunSeconds(0.3f);
        Assert.Equal(52f, Health(dog));
        Assert.False(trail.enabled);

        dog.SendMessage("OnParticleCollision", Tagged("PFlame"));
        Assert.Equal(44f, Health(dog));
    }

    [Fact]
    public void ATimeSwordFreezesItForFiveSeconds()
    {
        Player(new Vector3(0f, 0f, 10f));
        DogController1 dog = Creature();
        Animator anim = dog.GetComponent<Animator>();
        GameObject stopEffect = dog.transform.Find("StopEffect").gameObject;
        Collider time = Touch("TSword");

        // Until 4.9 s the creature stays frozen: the sword object is gone, the stop sound has
        // played, the animator and agent are off, the stop effect is on and the position is
        // unchanged. By 5.4 s it moves again.
        dog.SendMessage("OnTriggerEnter", time);
        Vector3 at = dog.transform.position;
        Host.RunSeconds(4.9f);
        Assert.True(time.gameObject == null);
        Assert.Contains(Host.Sounds, s => s.name == "stopSound");
        Assert.False(anim.enabled);
        Assert.False(dog.GetComponent<NavMeshAgent>().enabled);
        Assert.True(stopEffect.activeSelf);
        Assert.Equal(at, dog.transform.position);

        Host.RunSeconds(0.5f);
        Assert.True(anim.enabled);
        Assert.False(stopEffect.activeSelf);
        Assert.NotEqual(at, dog.transform.position);
    }

    [Fact]
    public void BatTimeSwapsToItsBatBodyAndSlowsItsAnimatorForThreeSeconds()
    {
        DogController1 dog = Creature();
        GameObject body = dog.transform.Find("Body").gameObject, bat = dog.transform.Find("BatBody").gameObject;
        Animator anim = dog.GetComponent<Animator>();

        // For just under 3 s the bat body replaces the body and the animator runs at speed 0.1; by
        // 3.1 s both are back.
        dog.InBatTime();
        Host.RunSeconds(2.9f);
        Assert.True(bat.activeSelf);
        Assert.False(body.activeSelf);
        Assert.Equal(0.1f, anim.speed);

        Host.RunSeconds(0.2f);
        Assert.False(bat.activeSelf);
        Assert.True(body.activeSelf);
        Assert.Equal(1f, anim.speed);
    }

    [Fact]
    public void ClawEventsSwitchItsThreeClawBoxes()
    {
        DogController1 dog = Creature();
        BoxCollider Box(string name) => dog.transform.Find(name).GetComponent<BoxCollider>();
        string[] claws = { "ClawR", "ClawL", "ClawU" };
        Assert.All(claws, c => Assert.False(Box(c).enabled));

        foreach (string e in new[] { "BoxOn", "LBoxOn", "UBoxOn" })
            dog.SendMessage(e);
        Assert.All(claws, c => Assert.True(Box(c).enabled));

        // Only UBoxOff is sent, so AttackDelay is what closes the right and left claw boxes.
        dog.SendMessage("UBoxOff");
        dog.AttackDelay();
        Assert.All(claws, c => Assert.False(Box(c).enabled));
    }

    /// <summary>
    /// The wall is 0.5 deep. At z 5 its near face is at 4.75, within eight ahead of the creature at
    /// the origin facing +z. At z 9 the face is at 8.75, past eight. A layer-0 wall is not counted
    /// at any distance.
    /// </summary>
    [Theory]
    [InlineData(Robots.WallLayer, 5f, true)]
    [InlineData(0, 5f, false)]
    [InlineData(Robots.WallLayer, 9f, false)]
    public void FrontWallIsAWallLayerColliderWithinEightAhead(int layer, float z, bool expected)
    {
        GameObject wall = Make("Wall");
        wall.layer = layer;
        wall.transform.position = new Vector3(0f, 0f, z);
        Add<BoxCollider>(wall, b => b.size = new Vector3(4f, 2f, 0.5f));
        Live(wall);

        Assert.Equal(expected, Creature().FrontWall());
    }
}
