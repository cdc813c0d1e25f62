/*
 * Drives a player built by PlayerScene through Host axis input. It checks where the player ends
 * up, which way it faces, which animator values it sets and which clips its footstep events play.
 * The constructor builds a manager with no start delay, a camera and a player at the origin, then
 * runs one frame so their setup is done before any test gives input. Walk is the only way the
 * tests move the player.
 */
using ThirdPersonCameraWithLockOn;
using UnityEngine;
using Xunit;

public class PlayerControllerTests : SceneTest
{
    private readonly ThirdPersonCamera cam;
    private readonly GameObject player;
    /// <summary>
    /// After each Walk the tests read the blend values that movement wrote to this animator.
    /// </summary>
    private readonly Animator anim;

    public PlayerControllerTests()
    {
        // With a zero start delay the game has begun by the time the first frame has run.
        Manager(0f);
        cam = PlayerScene.Camera(Vector3.zero);
        player = PlayerScene.Player(Vector3.zero);
        anim = player.GetComponent<Animator>();
        // One frame lets every component's start-up run before any axis is set.
        Host.Run(1);
    }

    /// <summary>
    /// Sets both axes, runs the frames and returns the position reached, so two calls can be
    /// compared to see whether the player moved between them.
    /// </summary>
    private Vector3 Walk(float h, float v, int frames)
    {
        Host.Axis("Horizontal", h);
        Host.Axis("Vertical", v);
        Host.Run(frames);
        return player.transform.position;
    }

    [Fact]
    public void AxisInputMovesAndTurnsThePlayerAlongTheCameraAndNoInputStopsIt()
    {
        // Yawing the camera to 90 degrees makes forward input point along world +x, so x carries
        // the whole movement. After five frames the player has turned only to 20 degrees, and it
        // reaches 90 after 25 more, so it turns toward the camera's heading gradually.
        cam.transform.rotation = Quaternion.Euler(15f, 90f, 0f);
        Assert.Equal(3f, Walk(0f, 1f, 5).x, 3);
        Assert.Equal(20f, player.transform.eulerAngles.y, 2);
        Assert.Equal(0.8f, anim.GetFloat("Direction_Y"));
        Assert.False(anim.applyRootMotion);
        Walk(0f, 1f, 25);
        Assert.Equal(90f, player.transform.eulerAngles.y, 2);

        // One zero-input frame lets the player settle, and ten more leave the position unchanged,
        // so no drift remains.
        Vector3 stop = Walk(0f, 0f, 1);
        Assert.Equal(stop, Walk(0f, 0f, 10));
        Assert.Equal(0f, anim.GetFloat("Direction_Y"));
        // Both footstep events play the same clip.
        player.SendMessage("FootP");
        player.SendMessage("FootP2");
        Assert.Equal(new[] { "footSounds", "footSounds" }, Host.Sounds.ConvertAll(c => c.name));
    }

    [Fact]
    public void InsideTheBaseItMovesAt13WithRootMotion()
    {
        // Handing the player a Base-tagged collider through OnTriggerStay puts it inside the base.
        // There a full left input moves it 1.3 units in five frames and turns root motion on.
        player.SendMessage("OnTriggerStay", Add<BoxCollider>(Live(Make("Base", tag: "Base"))));
        Assert.Equal(-1.3f, Walk(-1f, 0f, 5).x, 3);
        Assert.True(anim.applyRootMotion);
        Assert.Equal(-0.8f, anim.GetFloat("Direction_X"));
    }

    [Fact]
    public void LockedOnItStopsWithoutInputToo()
    {
        // An enemy 14 units ahead puts the camera into lock-on after five frames of walking, and
        // dropping input still halts the player.
        Live(Make("Enemy", tag: "Enemy")).transform.position = new Vector3(0f, 0f, 14f);
        Walk(0f, 1f, 5);
        Assert.Equal(ThirdPersonCamera.CamStates.LockOn, cam.Camstate);
        Vector3 stop = Walk(0f, 0f, 1);
        Assert.Equal(stop, Walk(0f, 0f, 5));
    }

    [Fact]
    public void ADeadPlayerDoesNotMove()
    {
        // After DeathAnim, input on both axes leaves the player at the origin.
        player.SendMessage("DeathAnim");
        Assert.Equal(Vector3.zero, Walk(1f, 1f, 5));
    }
}
