using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scene objects as Unity loads them: inactive while components get their fields,
/// then activated. Each test class starts from an empty scene.</summary>
public abstract class SceneTest
{
    protected SceneTest() => Host.Reset();

    /// <summary>A root is made inactive; a child is active under its (inactive) parent.</summary>
    protected static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.SetActive(parent != null);
        go.tag = tag;
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>The scene's "GameManager"; the game begins after startDelay seconds.</summary>
    protected static GameManager1 Manager(float startDelay = 1f)
    {
        GameObject go = Make("GameManager");
        GameManager1 manager = Add<GameManager1>(go, m => m.startDelay = startDelay);
        Live(go);
        return manager;
    }

    protected static GameObject Live(GameObject go)
    {
        go.SetActive(true);
        return go;
    }
}
