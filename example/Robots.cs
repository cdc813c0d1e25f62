// The robots (DogController's ally and DogController1's creature), as prefabs for the main scene's masters.
using UnityEngine;

public static class Robots
{
    public static GameObject[] Prefabs() => new GameObject[0];
}
