// What every enemy prefab of the main scene has: its tag and name (Instantiate names the clone
// "Name(Clone)", which the scripts look for), the engine parts the scripts use, a body to burn,
// the "Canvas" child that Kill hides, and EnemyHealth with its health HUD.
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;

public static class EnemyParts
{
    public static GameObject Prefab(string name, string tag = "Enemy")
    {
        GameObject prefab = Host.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<CharacterController>();
        prefab.AddComponent<NavMeshAgent>();
        prefab.AddComponent<Animator>();
        prefab.AddComponent<AudioSource>();
        Placeholders.Path(prefab.transform, "Canvas");
        GameObject body = Placeholders.Path(prefab.transform, "Body");
        body.AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material { name = "Body" } };
        EnemyHealth health = prefab.AddComponent<EnemyHealth>();
        health.healthHUD = HUD();
        health.enemyBody = new[] { body };
        health.enemyMat = new Material[1];
        health.enemyBody2 = new GameObject[0];
        health.enemyMat2 = new Material[0];
        health.battery = MainScene.Prefab("Battery", "Bat");
        Placeholders.Fill(health);
        return prefab;
    }

    /// <summary>The health HUD: HealthBillboardManager on its root and the "Bar" it shrinks.</summary>
    public static GameObject HUD()
    {
        GameObject hud = Host.Prefab("HealthHUD");
        hud.AddComponent<HealthBillboardManager>();
        var bar = new GameObject("Bar", typeof(RectTransform));
        bar.transform.SetParent(hud.transform, false);
        ((RectTransform)bar.transform).sizeDelta = new Vector2(200f, 20f);
        return hud;
    }
}
