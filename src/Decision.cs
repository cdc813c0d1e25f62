using EnemyAI;
using UnityEngine;

/// <summary>
/// A pluggable AI decision: an asset that answers a question about an NPC's situation.
/// </summary>
public abstract class Decision : ScriptableObject
{
    /// <summary>
    /// True when the decision holds for the NPC.
    /// </summary>
    public abstract bool Decide(StateController controller);
}
