/*
 * Tests for FindCoverAction.OnEnableAction on StateController NPCs built by Npc. Each NPC has an
 * agent, an animator, a near radius of 3, a target last seen at (0, 0, 10), evade speed 6, five
 * shots a round and the spot at (2, 0, 3) as its only cover candidate. The tests check taking the
 * spot, behaviour with no spot, and cases where the held cover or another NPC's claimed spot keeps
 * the NPC where it is.
 */
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class FindCoverActionTests : SceneTest
{
    private readonly FindCoverAction findCover = ScriptableObject.CreateInstance<FindCoverAction>();
    private readonly Transform spot;
    private readonly StateController npc;

    public FindCoverActionTests()
    {
        spot = Live(Make("Spot")).transform;
        spot.position = new Vector3(2f, 0f, 3f);
        // The NPC starts at the origin, and one frame runs before any test acts.
        npc = Npc(Vector3.zero);
        Host.Run(1);
    }

    /// <summary>An NPC whose target was last seen at (0, 0, 10), knowing the one spot.</summary>
    private StateController Npc(Vector3 position)
    {
        GameObject enemy = Make("Enemy");
        enemy.transform.position = position;
        Add<NavMeshAgent>(enemy);
        Add<Animator>(enemy);
        StateController controller = Add<StateController>(enemy, c =>
        {
            c.nearRadius = 3f;
            c.personalTarget = new Vector3(0f, 0f, 10f);
            c.generalStats.evadeSpeed = 6f;
            c.variables.shotsInRound = 5;
            c.coverLookup.spots = new[] { spot };
        });
        Live(enemy);
        return controller;
    }

    [Fact]
    public void RunsToTheBestCoverWithAFullRound()
    {
        // Aim, Crouch and focusSight are set first so that the action can be seen clearing them.
        npc.focusSight = true;
        npc.enemyAnimation.anim.SetBool("Aim", true);
        npc.enemyAnimation.anim.SetBool("Crouch", true);

        findCover.OnEnableAction(npc);

        Assert.False(npc.focusSight);
        Assert.False(npc.enemyAnimation.anim.GetBool("Aim"));
        Assert.False(npc.enemyAnimation.anim.GetBool("Crouch"));
        // Taking the spot sets CoverSpot, an agent speed of 6 and a full round of five shots, and
        // the NPC must reach the spot within a second.
        Assert.True(npc.CoverSpot == spot.position);
        Assert.Equal(6f, npc.nav.speed);
        Assert.Equal(5, npc.variables.currentShots);
        Host.RunSeconds(1f);
        Assert.True(npc.transform.position == spot.position);
    }

    [Fact]
    public void HoldsItsPositionWithoutASpot()
    {
        // With no spots and a destination at z = 5, the NPC must stay at the origin and
        // currentShots must stay 0.
        npc.coverLookup.spots = new Transform[0];
        npc.nav.destination = new Vector3(0f, 0f, 5f);

        findCover.OnEnableAction(npc);
        Host.RunSeconds(1f);

        Assert.True(npc.transform.position == Vector3.zero);
        Assert.Equal(0, npc.variables.currentShots);
    }

    [Theory]
    [InlineData(8f, 100f)] // the held cover (0, 0, 8) is nearer the target than the spot
    [InlineData(0f, 4f)]   // the spot is within nearRadius of another NPC's spot at (2, 0, 4)
    public void KeepsItsCoverWhenTheSpotIsNoBetter(float heldZ, float otherSpotZ)
    {
        // The held cover is set before a second NPC at (10, 0, 0) claims its own spot. In both
        // rows CoverSpot and the destination must stay on the held cover, and the round is still
        // refilled to five.
        npc.CoverSpot = new Vector3(0f, 0f, heldZ);
        Npc(new Vector3(10f, 0f, 0f)).CoverSpot = new Vector3(2f, 0f, otherSpotZ);

        findCover.OnEnableAction(npc);

        Assert.True(npc.CoverSpot == new Vector3(0f, 0f, heldZ));
        Assert.True(npc.nav.destination == npc.CoverSpot);
        Assert.Equal(5, npc.variables.currentShots);
    }
}
