/*
 * Checks the cover lookup held by StateController. GetBestCoverSpot returns a spot's hash and its
 * position, picking the nearest spot that no other NPC holds. IsNearOtherSpot compares a point
 * only against other NPCs' cover spots. Npc builds an enemy with a NavMeshAgent whose lookup holds
 * the given spots.
 */
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class StateControllerTests : SceneTest
{
    private static Transform Spot(float z)
    {
        Transform spot = Live(Make("Spot")).transform;
        spot.position = new Vector3(0f, 0f, z);
        return spot;
    }

    private static StateController Npc(params Transform[] spots)
    {
        GameObject enemy = Make("Enemy");
        Add<NavMeshAgent>(enemy);
        StateController controller = Add<StateController>(enemy, c => c.coverLookup.spots = spots);
        Live(enemy);
        return controller;
    }

    [Fact]
    public void TheBestCoverSpotIsTheNearestNoOtherNpcHolds()
    {
        Transform near = Spot(1f), far = Spot(5f);
        StateController a = Npc(near, far), b = Npc(near, far);

        // b claims the near spot by storing its hash in coverHash, so b still gets the near spot
        // but a is sent to the far one. Once a claims that too, c gets positiveInfinity.
        b.coverHash = (int)b.coverLookup.GetBestCoverSpot(b)[0];
        Assert.True((Vector3)b.coverLookup.GetBestCoverSpot(b)[1] == near.position);
        Assert.True((Vector3)a.coverLookup.GetBestCoverSpot(a)[1] == far.position);

        a.coverHash = (int)a.coverLookup.GetBestCoverSpot(a)[0];
        StateController c = Npc(near, far);
        Assert.Equal(Vector3.positiveInfinity, (Vector3)c.coverLookup.GetBestCoverSpot(c)[1]);
    }

    [Fact]
    public void OnlyOtherNpcsSpotsAreNear()
    {
        StateController a = Npc(), b = Npc();
        a.CoverSpot = new Vector3(0f, 0f, 5f);

        // a's own spot at z = 5 is ignored. For b, that spot is one unit from z = 6, within 2, but
        // three units from z = 8, beyond 2.
        Assert.False(a.IsNearOtherSpot(new Vector3(0f, 0f, 6f), 2f));
        Assert.True(b.IsNearOtherSpot(new Vector3(0f, 0f, 6f), 2f));
        Assert.False(b.IsNearOtherSpot(new Vector3(0f, 0f, 8f), 2f));
    }
}
