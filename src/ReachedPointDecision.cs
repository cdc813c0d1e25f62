/*
 * Reports arrival once the agent is within stopping distance and no path is still being computed.
 */
using EnemyAI;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Reached Point")]
public class ReachedPointDecision : Decision
{
	public override bool Decide(StateController controller)
	{
		if (controller.nav.remainingDistance <= controller.nav.stoppingDistance && !controller.nav.pathPending)
		{
			return true;
		}

		return false;
	}
}
