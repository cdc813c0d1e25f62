using EnemyAI;
using UnityEngine;

/// <summary>
/// A pluggable AI action: an asset that makes an NPC do something.
/// </summary>
public abstract class Action : ScriptableObject
{
    /// <summary>
    /// Runs each frame while the NPC's state holds the action.
    /// </summary>
    public abstract void Act(StateController controller);

    /// <summary>
    /// Runs once when the NPC enters a state that holds the action.
    /// </summary>
    public abstract void OnEnableAction(StateController controller);
}
