/*
 * Decides whether an NPC can fire at its target. It is true when the near-sense decision fires, or
 * when casts made from above cover height toward the personal target are not blocked by the cover
 * or obstacle layers.
 */
using EnemyAI;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Clear Shot")]
public class ClearShotDecision : Decision
{
	public override bool Decide(StateController controller)
	{
		return targetNear.Decide(controller) || HaveClearShot(controller);
	}

	private bool HaveClearShot(StateController controller)
	{
		Vector3 origin = controller.transform.position + Vector3.up * (controller.generalStats.aboveCoverHeight + controller.nav.radius);
		Vector3 direction = controller.personalTarget - origin;
		// A sphere the width of the agent is swept only nearRadius along the aim line, so it
		// catches cover right in front of the NPC.
		bool blocked = Physics.SphereCast(origin, controller.nav.radius, direction, out RaycastHit raycastHit, controller.nearRadius, controller.generalStats.coverMask | controller.generalStats.obstacleMask);
		if (!blocked)
		{
			blocked = Physics.Raycast(origin, direction, out raycastHit, direction.magnitude, controller.generalStats.coverMask | controller.generalStats.obstacleMask);
			// A hit on geometry that shares the aim target's parent still counts as a clear shot.
			if (blocked && controller.aimTarget != null)
			{
				blocked = (raycastHit.transform.parent != controller.aimTarget.parent);
			}
		}

		return !blocked;
	}

	[Header("Extra Decisions")] [Tooltip("The NPC near sense decision.")]
	public FocusDecision targetNear;
}
