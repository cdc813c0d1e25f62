// Stand-in for UnityEngine.ScriptableObject: a data asset that is not on a GameObject; CreateInstance
// makes one, as the editor makes the assets of a CreateAssetMenu.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }
}
