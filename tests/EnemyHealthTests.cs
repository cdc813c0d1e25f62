/*
 * Tests for EnemyAI.EnemyHealth in a scene with a GameManager1 that collects experience and kill
 * counts. Hit routes a damage amount through TakeDamage, TakeDamage2 or TakeDamage3 from the
 * enemy's own position. The tests follow the health bar width, sounds and effects, the death
 * sequence with its delayed kill report and burn-away, health scaling by level, friend immunity,
 * battery drops and HealthUP.
 */
using System.Linq;
using EnemyAI;
using UnityEngine;
using Xunit;

public class EnemyHealthTests : SceneTest
{
    private readonly GameManager1 manager;

    public EnemyHealthTests() => manager = Manager();

    /// <summary>
    /// The bar sits under the HealthHUD clone child, and its sizeDelta.x is the width that is
    /// shown.
    /// </summary>
    private static RectTransform Bar(EnemyHealth enemy) => (RectTransform)enemy.transform.Find("HealthHUD(Clone)/Bar");

    /// <summary>
    /// Kind 1 calls TakeDamage, kind 2 calls TakeDamage2, and any other value calls TakeDamage3.
    /// The hit direction is always forward and the last argument is always null.
    /// </summary>
    private static void Hit(EnemyHealth enemy, float damage, int kind = 1)
    {
        if (kind == 1)
            enemy.TakeDamage(enemy.transform.position, Vector3.forward, damage, null);
        else if (kind == 2)
            enemy.TakeDamage2(enemy.transform.position, Vector3.forward, damage, null);
        else
            enemy.TakeDamage3(enemy.transform.position, Vector3.forward, damage, null);
    }

    [Fact]
    public void HitsShrinkTheShownBarThenItDiesBurnsAwayAndIsDestroyed()
    {
        EnemyHealth enemy = EnemyWithHealth("Enemy5(Clone)", Vector3.zero);
        Material body = enemy.enemyBody[0].GetComponent<SkinnedMeshRenderer>().materials[0];
        Host.Run(1);
        // The bar is hidden before any hit. A hit of 40 shows it at width 120, plays damageSound,
        // spawns bloodEffect and gives 0.5 to 1.5 experience.
        Assert.False(Bar(enemy).gameObject.activeSelf);
        Hit(enemy, 40f);
        Assert.True(Bar(enemy).gameObject.activeSelf);
        Assert.Equal(120f, Bar(enemy).sizeDelta.x, 3);
        Assert.Equal("damageSound", Host.Sounds[0].name);
        Assert.NotNull(GameObject.Find("bloodEffect(Clone)"));
        Assert.InRange(manager.exp, 0.5f, 1.5f);

        // Two hits of 60 kill the enemy. KillOnce must then be true, Death set, three sounds
        // played with deathSound last, deathEffect spawned and the Canvas hidden.
        Hit(enemy, 60f);
        Hit(enemy, 60f);
        Assert.True(enemy.KillOnce());
        Assert.True(enemy.GetComponent<Animator>().GetBool("Death"));
        Assert.Equal(3, Host.Sounds.Count);
        Assert.StartsWith("deathSound", Host.Sounds[2].name);
        Assert.NotNull(GameObject.Find("deathEffect(Clone)"));
        Assert.False(enemy.transform.Find("Canvas").gameObject.activeSelf);

        // Three seconds on, the kill is counted in slot 3 and killedExp lies in 5..14. A second
        // later _BurnAmount is about 0.3, and 2.4 seconds after that the object is destroyed with
        // the burn at 1.
        Host.RunSeconds(3f);
        Assert.Equal(1, manager.kills[3]);
        Assert.InRange(manager.killedExp, 5f, 14f);
        Host.RunSeconds(1f);
        Assert.InRange(body.GetFloat("_BurnAmount"), 0.25f, 0.35f);
        Host.RunSeconds(2.4f);
        Assert.True(enemy == null);
        Assert.Equal(1f, body.GetFloat("_BurnAmount"));
    }

    [Theory]
    [InlineData("Enemy1(Clone)", 3, 300f)]
    [InlineData("Enemy6(Clone)", 3, 360f)]
    public void HealthIsEnemyHPMaxTimesTheLevelAndAFifthMoreForEnemy6(string name, int level, float health)
    {
        GameManager1.m_level = level;
        EnemyHealth enemy = EnemyWithHealth(name, Vector3.zero);
        Host.Run(1);
        Assert.Equal(health, enemy.ReturnHealth(), 3);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void TakeDamage2And3HitWithTheSecondSoundAndLessExperience(int kind)
    {
        EnemyHealth enemy = EnemyWithHealth("Enemy1(Clone)", Vector3.zero);
        Host.Run(1);
        // A hit of 40 still shrinks the bar to 120, but it plays damageSound2, spawns no blood and
        // gives only 0.1 to 0.5 experience. A further 60 kills the enemy.
        Hit(enemy, 40f, kind);
        Assert.Equal(120f, Bar(enemy).sizeDelta.x, 3);
        Assert.Equal("damageSound2", Host.Sounds[0].name);
        Assert.Null(GameObject.Find("bloodEffect(Clone)"));
        Assert.InRange(manager.exp, 0.1f, 0.5f);
        Hit(enemy, 60f, kind);
        Assert.True(enemy.KillOnce());
    }

    [Fact]
    public void HitsTakeNoHealthFromAnObjectNotTaggedEnemy()
    {
        // A Friend-tagged object keeps health 1000000000, gives no experience and never shows its
        // bar.
        EnemyHealth friend = EnemyWithHealth("Friend(Clone)", Vector3.zero, "Friend");
        Host.Run(1);
        Hit(friend, 40f);
        Assert.Equal(1000000000f, friend.ReturnHealth());
        Assert.Equal(0f, manager.exp);
        Assert.False(Bar(friend).gameObject.activeSelf);
    }

    [Theory]
    [InlineData("Enemy1(Clone)", 0)]
    [InlineData("Enemy2B(Clone)", 1)]
    [InlineData("Enemy3(Clone)", 2)]
    [InlineData("Enemy6(Clone)", 4)]
    [InlineData("Dummy(Clone)", -1)]
    public void ThreeSecondsAfterDeathReportsTheKillByKindAndEnemy3GoesAtOnce(string name, int kind)
    {
        EnemyHealth enemy = EnemyWithHealth(name, Vector3.zero);
        Host.Run(1);
        Hit(enemy, 1000f);
        Host.RunSeconds(2.9f);
        Assert.Equal(0, manager.kills.Sum());
        Host.RunSeconds(0.1f);
        Assert.Equal(Enumerable.Range(0, 5).Select(i => i == kind ? 1 : 0), manager.kills);
        Assert.Equal(kind == 2, enemy == null);
    }

    [Fact]
    public void AboutOneBurntEnemyInFiveDropsABattery()
    {
        int batteries = 0;
        // Twenty seeded runs each burn an Enemy5 away, and between 1 and 8 of them must leave a
        // battery, a wide band around one in five.
        for (int seed = 0; seed < 20; seed++)
        {
            // Each run resets the host and creates a manager again before spawning.
            Host.Reset();
            Manager();
            EnemyHealth enemy = EnemyWithHealth("Enemy5(Clone)", Vector3.zero);
            Host.Run(1);
            enemy.EraseBegin(); // the burn that RealDeath starts
            // The seed is set after EraseBegin so that the drop roll made during the burn draws
            // from it.
            Random.InitState(seed);
            Host.RunSeconds(3.4f);
            Assert.True(enemy == null);
            batteries += GameObject.Find("battery(Clone)") != null ? 1 : 0;
        }
        Assert.InRange(batteries, 1, 8);
    }

    [Theory]
    [InlineData(1, 150f)]
    [InlineData(5, 500f)]
    public void HealthUPAddsFiftyUpTo500(int level, float health)
    {
        GameManager1.m_level = level;
        EnemyHealth enemy = EnemyWithHealth("Enemy1(Clone)", Vector3.zero);
        Host.Run(1);
        enemy.HealthUP();
        Assert.Equal(health, enemy.ReturnHealth());
    }
}
