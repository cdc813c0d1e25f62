/*
 * Tests PlayerAction together with SimplePlayerHealth and GameManager1 on the main scene's player
 * at the origin. It covers pad buttons and axes for jump, attack, shield, aim and dodge; shooting
 * and both stamina bars; warping to and facing a locked-on enemy; GSword and EShield damage with
 * their hit locks; pickups and the puzzle hand-off; the filter on touches before the start; and
 * the animation events. Inputs go through Host's keys and axes, and touches through OnTriggerEnter
 * or OnParticleCollision messages. Results are read from the Animator, the bars, health and the
 * recorded sounds. Build is the shared setup, and a test that needs a later start resets Host and
 * calls it again.
 */
using Tiny;
using UnityEngine;
using Xunit;

public class PlayerActionTests : SceneTest
{
    private GameManager1 manager;
    private GameObject player;
    private PlayerAction action;
    private SimplePlayerHealth health;
    private Animator anim;

    public PlayerActionTests() => Build(0f);

    /// <summary>The main scene's player; two frames, as PlayerAction reads the game's start in Update.</summary>
    private void Build(float startDelay)
    {
        manager = Manager(startDelay);
        PlayerScene.Camera(Vector3.zero);
        player = PlayerScene.Player(Vector3.zero);
        action = player.GetComponent<PlayerAction>();
        health = player.GetComponent<SimplePlayerHealth>();
        anim = player.GetComponent<Animator>();
        Host.Run(2);
    }

    private static void Press(KeyCode key)
    {
        // Press and release are both given before the single frame runs, so each Press is one tap.
        Host.Press(key);
        Host.Release(key);
        Host.Run(1);
    }

    private static Collider Thing(string tag, Transform parent = null) => Add<SphereCollider>(Live(Make(tag, parent, tag)));

    private Collider Touch(string tag, Transform parent = null)
    {
        Collider other = Thing(tag, parent);
        player.SendMessage("OnTriggerEnter", other);
        return other;
    }

    /// <summary>An enemy the camera locks on to: within 15 of the player.</summary>
    private static GameObject Enemy(string name, Vector3 position)
    {
        // The name, written as a clone name, selects the enemy kind that the warp-threshold and
        // hit-bonus tests depend on.
        GameObject enemy = Make(name, tag: "Enemy");
        enemy.transform.position = position;
        Add<CharacterController>(enemy);
        Live(enemy);
        Host.Run(1);
        return enemy;
    }

    private static string Last => Host.Sounds[Host.Sounds.Count - 1].name;

    [Fact]
    public void PadButtonsJumpAttackShieldAndAimAndShootFires()
    {
        // The jump peaks between 4.95 and 5 high within 45 frames and lands back at 0.
        Press(KeyCode.Joystick1Button1);
        Assert.True(anim.GetBool("Jump"));
        float top = 0f;
        for (int i = 0; i < 45; i++, Host.Run(1))
            top = Mathf.Max(top, player.transform.position.y);
        Assert.InRange(top, 4.95f, 5f);
        Assert.Equal(0f, player.transform.position.y, 3);

        // AttackOK is true right after the attack press and false 0.4 seconds later.
        Press(KeyCode.Joystick1Button0);
        Assert.True(anim.GetBool("Attack"));
        Assert.True(action.AttackOK());
        Host.RunSeconds(0.4f);
        Assert.False(action.AttackOK());

        Host.Press(KeyCode.Joystick1Button2);
        Host.Run(1);
        Assert.True(anim.GetBool("Shield"));
        Host.Release(KeyCode.Joystick1Button2);
        Host.Run(1);
        Assert.False(anim.GetBool("Shield"));

        // Aim at -1 sets Aim and hides the sword. Shoot with one StaminaMinus2 places a Missile at
        // firePoint, plays shootSound and takes the gun bar from 1 to 0.95, so each StaminaMinus2
        // costs 0.05.
        Host.Axis("Aim", -1f);
        Host.Run(1);
        Assert.True(anim.GetBool("Aim"));
        Assert.False(action.swordWeapon.activeSelf);
        player.SendMessage("Shoot");
        player.SendMessage("StaminaMinus2");
        Assert.Equal(action.firePoint.transform.position, GameObject.Find("Missile(Clone)").transform.position);
        Assert.Equal("shootSound", Last);
        Assert.Equal(0.95f, action.gunStaminaBar.fill, 3);
        // Within 0.7 seconds of releasing Aim, the Aim bool is off, the sword is active again and
        // the missile is gone.
        Host.Axis("Aim", 0f);
        Host.RunSeconds(0.7f);
        Assert.False(anim.GetBool("Aim"));
        Assert.True(action.swordWeapon.activeSelf);
        Assert.Null(GameObject.Find("Missile(Clone)"));
    }

    [Fact]
    public void NoJumpWhileTheQuitMenuIsOpen()
    {
        // With quitMenu set, a jump press gives neither the Jump bool nor any height within 0.4
        // seconds.
        manager.quitMenu = true;
        Press(KeyCode.Joystick1Button1);
        Host.RunSeconds(0.4f);
        Assert.False(anim.GetBool("Jump"));
        Assert.Equal(0f, player.transform.position.y);
    }

    [Theory]
    [InlineData("Enemy1(Clone)", 5f, true)]
    [InlineData("Enemy1(Clone)", 2f, false)]
    [InlineData("Enemy6(Clone)", 5f, false)]
    [InlineData("Enemy6(Clone)", 8f, true)]
    public void AttackWarpsBehindTheLockedOnTargetOnlyBeyondTheThreshold(string name, float distance, bool warps)
    {
        // The data sets the thresholds: Enemy1 is warped to at 5 but not at 2, and Enemy6 at 8 but
        // not at 5. A warp lands 0.7 short of the target (5 gives z 4.3) and plays warpSound, and
        // only for Enemy6 does it end at y 5 or higher.
        Enemy(name, new Vector3(0f, 0f, distance));
        Press(KeyCode.Joystick1Button0);
        Host.RunSeconds(0.3f);
        Vector3 p = player.transform.position;
        Assert.Equal(warps ? distance - 0.7f : 0f, p.z, 3);
        Assert.Equal(warps && name == "Enemy6(Clone)", p.y >= 5f);
        Assert.Equal(warps, Host.Sounds.Exists(c => c.name == "warpSound"));
    }

    [Fact]
    public void AWarpWhoseTargetDiesOnTheWayStillLands()
    {
        GameObject enemy = Enemy("Enemy1(Clone)", new Vector3(0f, 0f, 5f));
        Press(KeyCode.Joystick1Button0);
        // The target is destroyed right after the press; the warp still ends at 4.3 and every
        // playerObject is active.
        Object.Destroy(enemy);
        Host.RunSeconds(0.3f);
        Assert.Equal(4.3f, player.transform.position.z, 3);
        Assert.All(action.playerObject, o => Assert.True(o.activeSelf));
    }

    [Fact]
    public void TheAttackEventSpendsStamina()
    {
        player.SendMessage("StaminaMinus");
        Assert.Equal(0.95f, action.staminaBar.fill, 3);
    }

    [Fact]
    public void FacesTheLockedOnTarget()
    {
        // An enemy at (5, 0, 5) lies 45 degrees from forward, so the player's yaw turns to 45.
        Enemy("Enemy1(Clone)", new Vector3(5f, 0f, 5f));
        Host.Run(1);
        Assert.Equal(45f, player.transform.eulerAngles.y, 2);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AShieldHalvesAGSwordHitAndStopsAnEShieldHit(bool particle)
    {
        // With the shield held, a GSword hit by either message takes 5 from 100 health, half the
        // 10 an unshielded hit does. It plays blockSound and sets SDamage. An EShield touch 0.7
        // seconds later takes nothing, and the GSword object is not destroyed.
        Host.Press(KeyCode.Joystick1Button2);
        Host.Run(1);
        Collider sword = Thing("GSword");
        player.SendMessage(particle ? "OnParticleCollision" : "OnTriggerEnter", particle ? sword.gameObject : sword);
        Assert.Equal(95f, health.PHealth());
        Assert.Equal("blockSound", Last);
        Assert.True(anim.GetBool("SDamage"));
        Host.RunSeconds(0.7f);
        Touch("EShield");
        Assert.Equal(95f, health.PHealth());
        Assert.False(sword == null);
    }

    [Fact]
    public void WithoutGunStaminaShootClicksAndAimIsRefused()
    {
        // Twenty StaminaMinus2 calls at 0.05 each empty the gun bar. Shoot then plays
        // noBulletSound and makes no missile, and Aim is refused.
        for (int i = 0; i < 20; i++)
            player.SendMessage("StaminaMinus2");
        Assert.Equal(0f, action.gunStaminaBar.fill);
        player.SendMessage("Shoot");
        Assert.Equal("noBulletSound", Last);
        Assert.Null(GameObject.Find("Missile(Clone)"));
        Host.Axis("Aim", -1f);
        Host.Run(1);
        Assert.False(anim.GetBool("Aim"));
    }

    [Theory]
    [InlineData(1f, 0f, "DodgeR", 9.58f, -0.63f)]
    [InlineData(-1f, 0f, "DodgeL", -9.58f, -0.63f)]
    [InlineData(0f, 1f, "Front", 0f, 0.6f)]
    [InlineData(0f, 0f, "DodgeB", 0f, -3f)]
    public void Button3DodgesTowardTheStick(float h, float v, string trigger, float x, float z)
    {
        // Only the stick on the press frame counts, because the axes are zeroed after the press.
        // Right or left gives DodgeR or DodgeL near x 9.58 or -9.58 and z -0.63; forward gives
        // Front at z 0.6; no stick gives DodgeB at z -3.
        Host.Axis("Horizontal", h);
        Host.Axis("Vertical", v);
        Press(KeyCode.Joystick1Button3);
        Host.Axis("Horizontal", 0f);
        Host.Axis("Vertical", 0f);
        Host.RunSeconds(0.5f);
        foreach (string t in new[] { "DodgeR", "DodgeL", "Front", "DodgeB" })
            Assert.Equal(t == trigger, anim.GetBool(t));
        Assert.True(Vector3.Distance(new Vector3(x, 0f, z), player.transform.position) < 0.05f);
    }

    [Fact]
    public void StaminaRefillsTwoSecondsAfterAnAttack()
    {
        // Stamina starts full: a raised maximum, as a level-up gives, shows the refill on the bar.
        GameManager1.staminaMax = 200f;
        Press(KeyCode.Joystick1Button0);
        Host.RunSeconds(2.3f);
        Assert.Equal(1f, action.staminaBar.fill);
        Host.RunSeconds(1f);
        Assert.InRange(action.staminaBar.fill, 0.55f, 0.6f);
        Host.RunSeconds(5f);
        Assert.Equal(1f, action.staminaBar.fill);
    }

    [Fact]
    public void InsideTheBaseTheAnimatorIsSwappedUntilTheBaseIsLeft()
    {
        // OnTriggerStay with a Base collider swaps in animController2, and OnTriggerExit restores
        // animController1, each seen after one frame.
        Collider home = Thing("Base");
        player.SendMessage("OnTriggerStay", home);
        Host.Run(1);
        Assert.Equal(action.animController2, anim.runtimeAnimatorController);
        player.SendMessage("OnTriggerExit", home);
        Host.Run(1);
        Assert.Equal(action.animController1, anim.runtimeAnimatorController);
    }

    [Fact]
    public void PickupTouchesReachTheGameManagerOneAtATime()
    {
        // Two Gem touches at once count one gem and destroy the first gem.
        Collider gem = Touch("Gem");
        Touch("Gem");
        Host.Run(1);
        Assert.True(gem.gameObject == null);
        Assert.Equal(1, manager.gems);

        // Health is set to 50, and a second later a Heal touch under a HealBox brings it to 80, a
        // gain of 30, and removes the box.
        health.SetPHealth(50f);
        Host.RunSeconds(1f);
        GameObject box = Live(Make("HealBox"));
        Touch("Heal", box.transform);
        Host.RunSeconds(1f);
        Assert.Equal(80f, health.PHealth());
        Assert.True(box == null);
        Collider bat = Touch("Bat");
        Host.Run(1);
        Assert.Equal(1, manager.batteries);
        Assert.True(bat.gameObject == null);

        Host.RunSeconds(1f);
        GameObject rader = Live(Make("Rader"));
        // The flag is a child of a Rader holding WaveMiniGame/Main Camera. Touching it counts a
        // puzzle, turns that camera on and disables the flag's collider.
        GameObject miniGameCamera = Placeholders.Path(rader.transform, "WaveMiniGame/Main Camera");
        miniGameCamera.SetActive(false);
        Collider flag = Touch("Flag", rader.transform);
        Assert.Equal(1, manager.puzzles);
        Assert.True(miniGameCamera.activeSelf);
        Assert.False(flag.enabled);
        Collider console = Touch("Console");
        Assert.Equal(1, manager.consoles);
        Assert.False(console.enabled);
    }

    [Fact]
    public void BeforeTheStartTouchesOtherThanGroundHeadOrGSwordAreDestroyed()
    {
        Host.Reset();
        // Reset, then a start delay of 1. Gem and EShield touches are destroyed with no effect and
        // no gem is counted, yet health is 90, so the GSword touch still did its 10. The Ground,
        // head and GSword objects stay.
        Build(1f);
        Collider gem = Touch("Gem"), shield = Touch("EShield");
        Collider[] kept = { Touch("Ground"), Touch("head"), Touch("GSword") };
        Host.Run(1);
        Assert.True(gem.gameObject == null);
        Assert.True(shield.gameObject == null);
        Assert.Equal(0, manager.gems);
        Assert.Equal(90f, health.PHealth());
        Assert.All(kept, c => Assert.False(c.gameObject == null));
    }

    [Fact]
    public void GSwordHitsDamageWithTheLockedOnEnemysBonusAndTheHitLockClears()
    {
        // With Enemy5 locked on at 5, the first GSword touch takes 15 and the second, at once,
        // takes nothing. After 0.3 seconds a GSword particle takes another 15 and is destroyed.
        Enemy("Enemy5(Clone)", new Vector3(0f, 0f, 5f));
        Touch("GSword");
        Touch("GSword");
        Assert.Equal(85f, health.PHealth());
        Assert.Equal(0.85f, health.hpBar.fill, 3);
        Assert.True(anim.GetBool("Damage"));
        Assert.Equal("damageSound", Host.Sounds[0].name);

        Host.RunSeconds(0.3f);
        GameObject spark = Live(Make("Spark", tag: "GSword"));
        player.SendMessage("OnParticleCollision", spark);
        Host.Run(1);
        Assert.Equal(70f, health.PHealth());
        Assert.True(spark == null);
    }

    /// <summary>
    /// Damage by locked-on kind: Enemy1 12, Enemy2B 13, Enemy3 14 and Enemy6 16, and 10 with no
    /// enemy.
    /// </summary>
    [Theory]
    [InlineData("Enemy1(Clone)", 88f)]
    [InlineData("Enemy2B(Clone)", 87f)]
    [InlineData("Enemy3(Clone)", 86f)]
    [InlineData("Enemy6(Clone)", 84f)]
    [InlineData(null, 90f)]
    public void TheHitBonusFollowsTheLockedOnEnemysKind(string name, float left)
    {
        if (name != null)
            Enemy(name, new Vector3(0f, 0f, 5f));
        Touch("GSword");
        Assert.Equal(left, health.PHealth());
    }

    [Fact]
    public void ASecondEShieldHitAfterThreeTenthsOfASecondDamagesAgain()
    {
        // Two EShield touches at once take 5 only once; 0.3 seconds later a third takes another 5.
        Touch("EShield");
        Touch("EShield");
        Assert.Equal(95f, health.PHealth());
        Host.RunSeconds(0.3f);
        Touch("EShield");
        Assert.Equal(90f, health.PHealth());
    }

    [Fact]
    public void AnimationEventsSwitchTheSwordAndPlayAndSwordHitsRefillGunStamina()
    {
        Transform hand = player.transform.Find(PlayerScene.Hand);
        BoxCollider sword = hand.Find("Sword/Sword").GetComponent<BoxCollider>();
        Trail trail = hand.Find("DummySword/Sword").GetComponent<Trail>();
        BoxCollider trailHit = player.transform.Find("SwordTrail").GetComponent<BoxCollider>();
        CapsuleCollider body = player.GetComponent<CapsuleCollider>();
        // BoxOn turns on the sword collider, the dummy sword's Trail and the SwordTrail collider
        // together, and BoxOff turns all three off. CapOff and CapOn switch the body capsule the
        // opposite way.
        foreach (bool on in new[] { true, false })
        {
            player.SendMessage(on ? "BoxOn" : "BoxOff");
            Assert.Equal(on, sword.enabled && trail.enabled && trailHit.enabled);
            Assert.Equal(on, sword.enabled || trail.enabled || trailHit.enabled);
            player.SendMessage(on ? "CapOff" : "CapOn");
            Assert.Equal(!on, body.enabled);
        }
        // SwordP records a battleVoice sound and then swordSwingSound, and DodgeP adds dodgeSound,
        // giving three sounds in that order.
        player.SendMessage("SwordP");
        player.SendMessage("DodgeP");
        Assert.StartsWith("battleVoice", Host.Sounds[0].name);
        Assert.Equal(new[] { "swordSwingSound", "dodgeSound" }, new[] { Host.Sounds[1].name, Host.Sounds[2].name });
        player.SendMessage("PotionAnim");
        Assert.True(anim.GetBool("Potion"));
        player.SendMessage("DeathAnim");
        Assert.True(anim.GetBool("Death"));
        Assert.True(action.DeathTrue());

        // Three StaminaMinus2 calls leave the gun bar at 0.85. The first SwordDamageGunStaminaPlus
        // raises it by 0.1 to 0.95, and the second stops at 1. Three more drops then end at 0.85.
        for (int i = 0; i < 3; i++)
            player.SendMessage("StaminaMinus2");
        action.SwordDamageGunStaminaPlus();
        Assert.Equal(0.95f, action.gunStaminaBar.fill, 3);
        action.SwordDamageGunStaminaPlus();
        Assert.Equal(1f, action.gunStaminaBar.fill);
        for (int i = 0; i < 3; i++)
            player.SendMessage("StaminaMinus2");
        Assert.Equal(0.85f, action.gunStaminaBar.fill, 3);
    }
}
