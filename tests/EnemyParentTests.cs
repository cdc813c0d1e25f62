/*
 * Tests for EnemyParent on a BossA spawned 30 units out in a scene built with 100. State returns
 * the animator controller together with the enabled flags of EnemyA4, StateController and
 * NavMeshAgent, so each check compares a single tuple. Out of range the boss gets animator1 with
 * all three off, and the StateController and agent come on about two seconds later. In range it
 * gets animator2 with EnemyA4 and the agent on and the StateController off.
 */
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyParentTests : BossTest
{
    private readonly GameObject boss;
    private readonly EnemyParent parent;

    public EnemyParentTests()
    {
        Scene(100f);
        boss = Spawn(Bosses.BossA(), new Vector3(0f, 0f, 30f));
        parent = boss.GetComponent<EnemyParent>();
    }

    /// <summary>The animator's controller and whether EnemyA4, the StateController and the agent are on.</summary>
    private (RuntimeAnimatorController, bool, bool, bool) State() =>
        (boss.GetComponent<Animator>().runtimeAnimatorController, boss.GetComponent<EnemyA4>().enabled,
         boss.GetComponent<StateController>().enabled, boss.GetComponent<NavMeshAgent>().enabled);

    [Fact]
    public void FarFromThePlayerItSetsAnimator1AndSwitchesTheAIOffThenTheAgentAndStateControllerOn2sLater()
    {
        Host.Run(1);
        Assert.Equal((parent.animator1, false, false, false), State());
        Host.RunSeconds(1.9f);
        Assert.Equal((parent.animator1, false, false, false), State());
        Host.RunSeconds(0.2f);
        Assert.Equal((parent.animator1, false, true, true), State());
    }

    [Fact]
    public void WithinRangeItSetsAnimator2WithTheStateControllerOffAndEnemyA4On()
    {
        Host.RunSeconds(2.1f);
        boss.transform.position = new Vector3(0f, 0f, 25f);
        Host.Run(1);

        Assert.Equal((parent.animator2, true, false, true), State());
    }

    [Fact]
    public void EachTripPastRangeRunsTheFarBranchOnceAndTheDelayComesEvenIfThePlayerCameNear()
    {
        Host.Run(1);
        // Moving to 20 during the delay brings animator2. Moving back to 30 runs the far branch
        // again within one frame and switches all three off.
        boss.transform.position = new Vector3(0f, 0f, 20f);
        Host.RunSeconds(2.1f);
        Assert.Equal((parent.animator2, true, false, true), State());

        boss.transform.position = new Vector3(0f, 0f, 30f);
        Host.Run(1);
        Assert.Equal((parent.animator1, false, false, false), State());
    }
}
