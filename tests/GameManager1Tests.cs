/*
 * Exercises GameManager1 on its own: the start delay and the game-over flag, the experience and
 * level rules for the player and the enemies, and the counters for kills, pickups and the puzzle
 * hand-off. Each test builds the manager through Manager, with an optional start delay, and reads
 * its fields and statics directly.
 */
using UnityEngine;
using Xunit;

public class GameManager1Tests : SceneTest
{
    [Fact]
    public void GameBeginsAfterTheDelayAndThePlayersDeathEndsIt()
    {
        GameManager1 manager = Manager(2f);
        // With a delay of 2, GameStart is false at 1.9 seconds and true at 2.1. GCountPlus then
        // ends the game and counts one death.
        Host.RunSeconds(1.9f);
        Assert.False(manager.GameStart());
        Host.RunSeconds(0.2f);
        Assert.True(manager.GameStart());
        Assert.False(manager.GameOverOK());

        manager.GCountPlus();
        Assert.True(manager.GameOverOK());
        Assert.Equal(1, manager.deaths);
    }

    [Fact]
    public void ExperienceRaisesThePlayersAndTheEnemiesLevels()
    {
        GameManager1 manager = Manager();
        Assert.Equal(1, GameManager1.m_level);

        // From level 1: 9 exp stays at level 1, and 16 more (25 in all) gives level 2 with 15
        // left, so the first level costs 10. Another 5, making 20, reaches level 3.
        manager.AddExp(9f);
        Assert.Equal(1, GameManager1.m_level);
        manager.AddExp(16f);
        Assert.Equal(2, GameManager1.m_level);
        Assert.Equal(15f, manager.exp);
        manager.AddExp(5f);
        Assert.Equal(3, GameManager1.m_level);

        // 31 enemy exp gives enemy level 3 with 1 left over.
        manager.AddExpEnemy(31f);
        Assert.Equal(3f, GameManager1.m_levelE);
        Assert.Equal(1f, manager.enemyExp);
        manager.GetKilledExp(4f);
        Assert.Equal(4f, manager.killedExp);
    }

    [Fact]
    public void CountsKillsAndPickups()
    {
        GameManager1 manager = Manager();
        // KilledEnemy counts by index: 0 once and 4 twice give {1, 0, 0, 0, 2}.
        manager.KilledEnemy(0);
        manager.KilledEnemy(4);
        manager.KilledEnemy(4);
        manager.CollectGem();
        manager.GetBattery();
        manager.ConsoleOn();
        Assert.Equal(new[] { 1, 0, 0, 0, 2 }, manager.kills);
        Assert.Equal(1, manager.gems);
        Assert.Equal(1, manager.batteries);
        Assert.Equal(1, manager.consoles);

        GameObject flag = Live(Make("Flag"));
        GameObject miniGameCamera = Make("Main Camera", flag.transform);
        miniGameCamera.SetActive(false);
        SphereCollider trigger = Add<SphereCollider>(flag);
        // The camera is a child of the flag and starts inactive, so InPuzzle is seen turning it on
        // while it disables the trigger.
        manager.InPuzzle(miniGameCamera, trigger, flag);
        Assert.True(miniGameCamera.activeSelf);
        Assert.False(trigger.enabled);
        Assert.Equal(1, manager.puzzles);
    }
}
