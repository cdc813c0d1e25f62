// The player as the main scene holds it: the lock-on MainCamera, and the player's body, sword,
// trail, voice, gun and HUD bars under the names and paths that its scripts look up.
using ThirdPersonCameraWithLockOn;
using Tiny;
using UnityEngine;

public static class PlayerScene
{
    /// <summary>
    /// The path of the right hand bone under the player; Play.Frame finds the sword as Hand +
    /// "/Sword/Sword", so that lookup and the children made in Player must agree.
    /// </summary>
    public const string Hand = "Blader_Body_002_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand";

    /// <summary>The MainCamera, looking forward (+z) from behind and above position.</summary>
    public static ThirdPersonCamera Camera(Vector3 position)
    {
        // The camera sits 3 up and 6 behind position; a player at (0, 0, 0) gives a camera at (0,
        // 3, -6), tilted 15 degrees down.
        GameObject cam = MainScene.Object("Main Camera", "MainCamera", position + new Vector3(0f, 3f, -6f));
        cam.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
        ThirdPersonCamera third = cam.AddComponent<ThirdPersonCamera>();
        cam.SetActive(true);
        return third;
    }

    /// <summary>
    /// Makes a named scene object holding a T and activates it; Player uses it for the stamina, gun
    /// stamina and HP bars.
    /// </summary>
    private static T Bar<T>(string name) where T : Component
    {
        GameObject bar = MainScene.Object(name);
        T component = bar.AddComponent<T>();
        bar.SetActive(true);
        return component;
    }

    /// <summary>The player, made and activated after the GameManager and the camera.</summary>
    public static GameObject Player(Vector3 position)
    {
        GameObject player = MainScene.Object("Player", "Player", position);
        player.AddComponent<Rigidbody>();
        player.AddComponent<CharacterController>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        GameObject voice = Placeholders.Path(player.transform, "Voice");
        voice.AddComponent<AudioSource>();
        // Play.Frame lets the trail hit its foe only while this sword trigger is enabled.
        Placeholders.Path(player.transform, Hand + "/Sword/Sword").AddComponent<BoxCollider>().isTrigger = true;
        Placeholders.Path(player.transform, Hand + "/DummySword/Sword").AddComponent<Trail>();
        // Play's constructor finds this child by the name "SwordTrail", and TrailCollider switches
        // its trigger box.
        GameObject trail = Placeholders.Path(player.transform, "SwordTrail");
        trail.AddComponent<BoxCollider>().isTrigger = true;
        trail.AddComponent<TrailCollider>();
        GameObject missile = Host.Prefab("Missile");
        missile.AddComponent<MissileMove>();

        PlayerAction action = player.AddComponent<PlayerAction>();
        action.voice = voice;
        action.trailObject = trail;
        action.missle1 = missile;
        action.firePoint = Placeholders.Path(player.transform, "FirePoint");
        // With this local position, the fire point sits 1.5 up and 1 ahead of the player.
        action.firePoint.transform.localPosition = new Vector3(0f, 1.5f, 1f);
        action.gunWeapon = Placeholders.Path(player.transform, "Gun");
        action.swordWeapon = Placeholders.Path(player.transform, "SwordWeapon");
        action.swordSlash = Placeholders.Path(player.transform, "SwordSlash");
        action.playerObject = new[] { Placeholders.Path(player.transform, "Body") };
        action.staminaBar = Bar<SimpleHealthBar>("StaminaBar");
        action.gunStaminaBar = Bar<SimpleHealthBar>("GunStaminaBar");
        // Fill runs after the fields are set, so it gives placeholders only to fields that are
        // still empty.
        Placeholders.Fill(action);
        Placeholders.Fill(player.AddComponent<PlayerController>());
        SimplePlayerHealth health = player.AddComponent<SimplePlayerHealth>();
        health.hpBar = Bar<SimpleHealthBar>("HPBar");
        health.canvas = MainScene.Object("Canvas").transform;
        Placeholders.Fill(health);
        // Activation is the last step, after every component, child and field is in place.
        player.SetActive(true);
        return player;
    }
}
