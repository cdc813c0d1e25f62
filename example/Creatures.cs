// The creature enemies (FriendController, FriendController1, FriendController2), as prefabs for the main scene's masters.
using UnityEngine;

public static class Creatures
{
    public static GameObject[] Prefabs() => new GameObject[0];
}
