/*
 * Exercises SimplePlayerHealth on a full player through damage, healing, maximum changes and
 * death. It checks the stored health, the HUD bar fill, the clips played and the game manager's
 * counters. The constructor builds a manager with no start delay, a camera and the player, and
 * runs one frame. Health starts at 100, so each bar value is health divided by the current
 * maximum.
 */
using UnityEngine;
using Xunit;

public class SimplePlayerHealthTests : SceneTest
{
    private readonly GameManager1 manager;
    private readonly GameObject player;
    private readonly SimplePlayerHealth health;

    public SimplePlayerHealthTests()
    {
        manager = Manager(0f);
        PlayerScene.Camera(Vector3.zero);
        player = PlayerScene.Player(Vector3.zero);
        health = player.GetComponent<SimplePlayerHealth>();
        Host.Run(1);
    }

    /// <summary>
    /// The bar's fill is health over maximum, so 70 of 100 reads 0.7.
    /// </summary>
    private float Bar => health.hpBar.fill;

    [Fact]
    public void HitsTakeHealthAndAtZeroThePlayerDiesAndCountsOnce()
    {
        health.TakeDamage(Vector3.zero, Vector3.zero, 30f, null, null);
        Assert.Equal(70f, health.PHealth());
        Assert.Equal(0.7f, Bar, 3);
        Assert.Equal("damageSound", Host.Sounds[0].name);
        Assert.StartsWith("damageVoice", Host.Sounds[1].name);
        Assert.NotNull(GameObject.Find("damageEffect(Clone)"));
        Assert.InRange(manager.enemyExp, 0.5f, 1.5f);

        // TakeDamage2 takes health like TakeDamage, but the sound count stays at 2, so it plays
        // nothing new.
        health.TakeDamage2(Vector3.zero, Vector3.zero, 20f, null, null);
        Assert.Equal(0.5f, Bar, 3);
        Assert.Equal(2, Host.Sounds.Count);

        // This 60-point hit exceeds the remaining 50. Death is set between 0.4 and 0.6 seconds
        // later, DeathTrue turns true about three seconds after that, and the manager counts one
        // death.
        health.TakeDamage(Vector3.zero, Vector3.zero, 60f, null, null);
        Animator anim = player.GetComponent<Animator>();
        Host.RunSeconds(0.4f);
        Assert.False(anim.GetBool("Death"));
        Host.RunSeconds(0.2f);
        Assert.True(anim.GetBool("Death"));
        Assert.False(player.GetComponent<PlayerAction>().DeathTrue());
        Host.RunSeconds(3f);
        Assert.True(player.GetComponent<PlayerAction>().DeathTrue());
        Host.RunSeconds(3f);
        Assert.Equal(1, manager.deaths);
    }

    [Fact]
    public void HealsAddUpToTheMaximumWhichBedAndHPRegainReadFromTheGameManager()
    {
        health.SetPHealth(50f);
        Assert.Equal(0.5f, Bar, 3);
        health.HPPlus(30f);
        Assert.Equal(0.8f, Bar, 3);
        health.HPPlus(30f);
        Assert.Equal(100f, health.PHealth());
        // At full health InWolf adds nothing, but at 50 it adds 0.03.
        health.InWolf();
        Assert.Equal(100f, health.PHealth());
        health.SetPHealth(50f);
        health.InWolf();
        Assert.Equal(50.03f, health.PHealth(), 4);

        // HPMax is read through the type, so it is static. Bed and HPRegain both fill to this
        // value, 120 here.
        GameManager1.HPMax = 120f;
        health.Bed(100f);
        Assert.Equal(120f, health.PHealth());
        Assert.Equal(1f, Bar);
        health.SetPHealth(10f);
        health.HPRegain();
        Assert.Equal(120f, health.PHealth());
    }

    [Fact]
    public void LossesTakeHealthHPMinusStopsAtZeroAndHealthZeroKills()
    {
        health.HPMinus(30f);
        Assert.Equal(0.7f, Bar, 3);
        // After InElectric, HealthMinus takes 0.03 from 70.
        health.InElectric();
        health.HealthMinus();
        Assert.Equal(69.97f, health.PHealth(), 4);
        // HPMinus stops at zero instead of going negative, and the bar reads empty.
        health.HPMinus(100f);
        Assert.Equal(0f, health.PHealth());
        Assert.Equal(0f, Bar);
        health.SetPHealth(50f);
        health.HealthZero();
        Host.RunSeconds(0.6f);
        Assert.True(player.GetComponent<Animator>().GetBool("Death"));
    }

    [Fact]
    public void HPMaxPlusAndHPMaxSetRefillToTheNewMaximum()
    {
        // HPMaxPlus(50) raises the maximum to 150 and refills. A 75 hit then reads 0.5, which
        // shows the bar uses the new maximum.
        health.HPMaxPlus(50);
        Assert.Equal(150f, health.PHealth());
        health.TakeDamage2(Vector3.zero, Vector3.zero, 75f, null, null);
        Assert.Equal(0.5f, Bar, 3);
        health.HPMaxSet(200f);
        Assert.Equal(200f, health.PHealth());
        Assert.Equal(1f, Bar);
    }

    [Fact]
    public void TheGameManagersHealBoxGivesThirtyAndPlayerHealTen()
    {
        health.SetPHealth(50f);
        // HealBox adds 30 (50 to 80), and PlayerHeal then adds 10.
        manager.HealBox();
        Assert.Equal(80f, health.PHealth());
        manager.PlayerHeal();
        Assert.Equal(90f, health.PHealth());
        Assert.Equal(0.9f, Bar, 3);
    }
}
