/*
 * Runs the shared CreatureTest checks on the Boss prefab and adds boss-only ones. These cover
 * wandering after the player is destroyed mid-chase, attack kinds per cooldown for Boss and Boss2,
 * the Shoot message's projectile and sound, and blocking of magic particles depending on the
 * player's attack point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class FriendController2Tests : CreatureTest
{
    [Theory]
    [InlineData(10f, true)]
    [InlineData(30f, false)]
    public void FallsThenMovesToThePlayerWithin17UnitsElseWanders(float z, bool toPlayer) =>
        AssertMovesOrWanders(Creatures.Boss("Boss"), z, toPlayer);

    [Fact]
    public void OutOfRangeItWandersToOnePointAtATime() => AssertWandersToOnePoint(Creatures.Boss("Boss"));

    [Fact]
    public void OnceThePlayerIsGoneItWanders()
    {
        GameObject boss = Spawn(Creatures.Boss("Boss"), 10f);
        Host.RunSeconds(0.5f);
        // The player is destroyed only after the boss has been moving for half a second. Five
        // seconds later its destination must no longer be the origin where the player stood.
        Object.Destroy(player);
        Host.RunSeconds(5f);
        Assert.NotEqual(Vector3.zero, boss.GetComponent<NavMeshAgent>().destination);
    }

    /// <summary>
    /// Over 41 seconds Boss must show four distinct attack names and Boss2 none. For Boss2 the
    /// spacing check has no pairs to test.
    /// </summary>
    [Theory]
    [InlineData("Boss", 4)]
    [InlineData("Boss2", 0)]
    public void InRangeTheBossTriggersOneOfFourAttacksOncePerCooldown(string name, int kinds)
    {
        GameObject boss = Spawn(Creatures.Boss(name), 3f);
        var attacks = Attacks(boss, 41f);
        Assert.Equal(kinds, attacks.Select(a => a.attack).Distinct().Count());
        Assert.All(attacks.Zip(attacks.Skip(1)), p => Assert.InRange(p.Second.time - p.First.time, 4f, 4.1f));
    }

    [Fact]
    public void ShootFiresDemonAttackFromFirePosForTwoSeconds()
    {
        GameObject boss = Spawn(Creatures.Boss("Boss"), 10f);
        // The projectile is found in the same call, at FirePos, with demonSound recorded, and it
        // is gone 2 seconds later.
        boss.SendMessage("Shoot");
        GameObject shot = GameObject.Find("demonAttack(Clone)");
        Assert.Equal(boss.transform.Find("FirePos").position, shot.transform.position);
        Assert.Contains(Host.Sounds, s => s.name == "demonSound");
        Host.RunSeconds(2f);
        Assert.True(shot == null);
    }

    [Theory]
    [InlineData(20f, true)]
    [InlineData(30f, false)]
    public void MagicParticlesAreBlockedWhileThePlayersAttackIsUnder30(float attack, bool blocked)
    {
        // currentAttackPoint is static and is set before the spawn. At 20 the hit plays blockSound
        // and leaves a blockEffect clone; at 30 it does neither.
        GameManager1.currentAttackPoint = attack;
        GameObject boss = Spawn(Creatures.Boss("Boss"), 10f);
        boss.SendMessage("OnParticleCollision", Live(Make("Magic", tag: "MagicP")));
        Assert.Equal(blocked, Host.Sounds.Any(s => s.name == "blockSound"));
        Assert.Equal(blocked, GameObject.Find("blockEffect(Clone)") != null);
    }
}
