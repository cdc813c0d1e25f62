// Blank placeholders for the art and sound that the scripts' fields hold in the engine's scenes.
using System.Reflection;
using UnityEngine;

public static class Placeholders
{
    /// <summary>
    /// Gives each public clip, clip list, prefab, material and animator controller field that is
    /// still empty a blank placeholder named after the field.
    /// </summary>
    public static T Fill<T>(T script) where T : Component
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(script);
            if (value is Object o ? o != null : value is System.Array array && array.Length > 0)
                continue;
            string name = field.Name;
            object blank = field.FieldType == typeof(AudioClip) ? new AudioClip { name = name }
                : field.FieldType == typeof(AudioClip[]) ? new[] { new AudioClip { name = name + "0" }, new AudioClip { name = name + "1" } }
                : field.FieldType == typeof(GameObject) ? Host.Prefab(name)
                : field.FieldType == typeof(Material) ? new Material { name = name }
                : field.FieldType == typeof(RuntimeAnimatorController) ? new RuntimeAnimatorController { name = name }
                : null;
            if (blank != null)
                field.SetValue(script, blank);
        }
        return script;
    }

    /// <summary>A chain of children along a path of names under parent; returns the last.</summary>
    public static GameObject Path(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform next = parent.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(parent, false);
            }
            parent = next;
        }
        return parent.gameObject;
    }
}
