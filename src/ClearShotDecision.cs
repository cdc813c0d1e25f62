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
		// The origin is raised above cover height so that low cover does not block the check.
		Vector3 current = controller.transform.position + Vector3.up * (controller.generalStats.aboveCoverHeight + controller.nav.radius);
		Vector3 vector = controller.personalTarget - current;
		// The short sphere cast catches close blockers first; otherwise a ray runs the full
		// distance to the target.
		bool flag = Physics.SphereCast(current, controller.nav.radius, vector, out RaycastHit raycastHit, controller.nearRadius, controller.generalStats.coverMask | controller.generalStats.obstacleMask);
		if (!flag)
		{
			flag = Physics.Raycast(current, vector, out raycastHit, vector.magnitude, controller.generalStats.coverMask | controller.generalStats.obstacleMask);
			if (flag && controller.aimTarget != null)
			{
				// A hit under the same parent as aimTarget is the target itself, not a blocker.
				flag = (raycastHit.transform.parent != controller.aimTarget.parent);
			}
		}

		return !flag;
	}

	[Header("Extra Decisions")] [Tooltip("The NPC near sense decision.")]
	public FocusDecision targetNear;
}
