/*
 * Tests ClearShotDecision on an NPC with a 3 m near radius that looks at a point 10 ahead, with
 * box walls placed on cover, obstacle or other layers between them. The decision must fail only
 * when something on the cover or obstacle masks blocks the line, must pass for targets within the
 * near radius, and must ignore colliders under the target's own object.
 */
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class ClearShotDecisionTests : SceneTest
{
    /// <summary>
    /// Layer numbers turned into single-bit masks for cover and obstacles.
    /// </summary>
    private const int Cover = 8, Obstacle = 9;
    private readonly ClearShotDecision clearShot = ScriptableObject.CreateInstance<ClearShotDecision>();
    private readonly StateController npc;

    public ClearShotDecisionTests()
    {
        // The NPC looks from 1 + 0.5 (the agent's radius) high at a target 10 ahead at that height.
        GameObject enemy = Make("Enemy");
        Add<NavMeshAgent>(enemy);
        npc = Add<StateController>(enemy, c =>
        {
            c.nearRadius = 3f;
            c.personalTarget = new Vector3(0f, 1.5f, 10f);
            c.generalStats.aboveCoverHeight = 1f;
            c.generalStats.coverMask = 1 << Cover;
            c.generalStats.obstacleMask = 1 << Obstacle;
        });
        Live(enemy);
        // Decide is called with targetNear set to a FocusDecision, which handles targets inside
        // nearRadius.
        clearShot.targetNear = ScriptableObject.CreateInstance<FocusDecision>();
        Host.Run(1);
    }

    private static void Block(float x, float z, float width, float height, int layer, Transform parent = null)
    {
        // Centred at half its height, so each block stands on the ground, with height and width as
        // given and 0.2 deep along z.
        GameObject block = Make("Block", parent);
        block.layer = layer;
        block.transform.position = new Vector3(x, height / 2f, z);
        Add<BoxCollider>(block, b => b.size = new Vector3(width, height, 0.2f));
        Live(block);
    }

    [Fact]
    public void HasAClearShotUntilCoverBlocksIt()
    {
        Assert.True(clearShot.Decide(npc));
        Block(0f, 6f, 4f, 2f, Cover);
        Assert.False(clearShot.Decide(npc));
    }

    [Fact]
    public void ANearTargetNeedsNoClearShot()
    {
        // An obstacle at z 1 lies across the line, but the target at z 2 is inside nearRadius 3,
        // so the shot still counts as clear.
        Block(0f, 1f, 4f, 2f, Obstacle);
        npc.personalTarget = new Vector3(0f, 1.5f, 2f);
        Assert.True(clearShot.Decide(npc));
    }

    [Theory]
    [InlineData(0f, 6f, 4f, 2f, Obstacle, false)]    // an obstacle wall across the line
    [InlineData(0f, 6f, 4f, 2f, 0, true)]            // a wall outside both masks
    [InlineData(0f, 2f, 4f, 0.8f, Cover, true)]      // low cover, under the raised origin
    [InlineData(0.5f, 2f, 0.2f, 2f, Obstacle, false)] // a pole beside the line, in the sphere cast's reach
    [InlineData(0.5f, 6f, 0.2f, 2f, Obstacle, true)]  // the same pole past nearRadius, beside the ray
    public void OnlyBlockersOnTheMasksBlockTheShot(float x, float z, float width, float height, int layer, bool clear)
    {
        Block(x, z, width, height, layer);
        Assert.Equal(clear, clearShot.Decide(npc));
    }

    [Fact]
    public void TheTargetsOwnBodyDoesNotBlock()
    {
        GameObject player = Live(Make("Player"));
        player.transform.position = new Vector3(0f, 0f, 10f);
        // A wall under the player's own object, with the aim target also under it, must not block.
        Block(0f, 10f, 1f, 2f, Obstacle, player.transform);
        npc.aimTarget = Make("Aim", player.transform).transform;
        Assert.True(clearShot.Decide(npc));

        Block(0f, 6f, 4f, 2f, Obstacle);
        Assert.False(clearShot.Decide(npc));
    }
}
