/*
 * Checks that ReachedPointDecision turns true only once the NavMeshAgent has come within its
 * one-unit stopping distance of a destination seven units away.
 */
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class ReachedPointDecisionTests : SceneTest
{
    [Fact]
    public void DecidesOnceTheAgentIsWithinItsStoppingDistance()
    {
        GameObject enemy = Make("Enemy");
        NavMeshAgent nav = Add<NavMeshAgent>(enemy, n => n.stoppingDistance = 1f);
        StateController npc = Add<StateController>(enemy);
        Live(enemy);
        var reached = ScriptableObject.CreateInstance<ReachedPointDecision>();
        Host.Run(1);

        nav.destination = new Vector3(0f, 0f, 7f);
        Assert.False(reached.Decide(npc));
        // Two seconds lets the agent arrive, and z of at least 6 is the destination less the
        // stopping distance.
        Host.RunSeconds(2f);
        Assert.True(reached.Decide(npc));
        Assert.True(npc.transform.position.z >= 6f);
    }
}
