using EnemyAI;
using UnityEngine;

/// <summary>
/// The NPC's near sense: is the target within its near radius?
/// </summary>
[CreateAssetMenu(menuName = "PluggableAI/Decisions/Focus")]
public class FocusDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        Vector3 toTarget = controller.personalTarget - controller.transform.position;
        return toTarget.sqrMagnitude <= controller.nearRadius * controller.nearRadius;
    }
}
