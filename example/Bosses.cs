// The bosses (BossKnight with EnemyA4, EnemyParent and a StateController; the spider), as prefabs for the main scene's masters.
using UnityEngine;

public static class Bosses
{
    public static GameObject[] Prefabs() => new GameObject[0];
}
