using System;
using EnemyAI;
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

    /// <summary>An enemy as a spawner clones it (name "Enemy1(Clone)" ...): its animator, voice,
    /// "Canvas", health HUD prefab with a 200-wide "Bar", a burnable body in each body set, and
    /// placeholders for its sounds and effects.</summary>
    protected static EnemyHealth EnemyWithHealth(string name, Vector3 position, string tag = "Enemy")
    {
        GameObject go = Make(name, tag: tag);
        go.transform.position = position;
        Add<Animator>(go);
        Add<AudioSource>(go);
        Make("Canvas", go.transform);
        GameObject Body(string body)
        {
            GameObject b = Make(body, go.transform);
            Add<SkinnedMeshRenderer>(b, r => r.materials = new[] { new Material { name = body } });
            return b;
        }
        EnemyHealth health = Add<EnemyHealth>(go, h =>
        {
            h.healthHUD = EnemyParts.HUD();
            h.enemyBody = new[] { Body("Body") };
            h.enemyBody2 = new[] { Body("Body2") };
            h.enemyMat = new Material[1];
            h.enemyMat2 = new Material[1];
        });
        Placeholders.Fill(health);
        Live(go);
        return health;
    }

    protected static GameObject Live(GameObject go)
    {
        go.SetActive(true);
        return go;
    }
}
