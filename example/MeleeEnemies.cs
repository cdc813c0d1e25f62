// The melee enemies (EnemyA2 to EnemyA5), as prefabs for the main scene's masters.
using UnityEngine;

public static class MeleeEnemies
{
    public static GameObject[] Prefabs() => new GameObject[0];
}
