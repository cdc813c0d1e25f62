/*
 * Drives MouseOrbitImproved on a camera 5 units behind a target at the origin, through mouse axes
 * and a wall collider. It checks yaw from Mouse X, clamped pitch and zoom, and the camera being
 * pulled in front of a collider that lies between it and the target.
 */
using UnityEngine;
using Xunit;

public class MouseOrbitImprovedTests : SceneTest
{
    private readonly GameObject cam;
    private readonly MouseOrbitImproved orbit;

    public MouseOrbitImprovedTests()
    {
        GameObject target = Live(Make("Target"));
        cam = Make("Camera");
        cam.transform.position = new Vector3(0f, 0f, -5f);
        orbit = Add<MouseOrbitImproved>(cam, o => o.target = target.transform);
        Live(cam);
    }

    [Fact]
    public void OrbitsTheTargetWithTheMouse()
    {
        Host.Axis("Mouse X", 1f);
        Host.Run(1);

        // 1 * xSpeed 120 * distance 5 * 0.02 = 12 degrees of yaw.
        Assert.True(cam.transform.rotation == Quaternion.Euler(0f, 12f, 0f));
        Assert.Equal(0f, Vector3.Distance(Quaternion.Euler(0f, 12f, 0f) * new Vector3(0f, 0f, -5f), cam.transform.position), 3);
    }

    [Fact]
    public void ClampsPitchAndZoom()
    {
        // Large inputs held for 5 frames reach the limits. One way, pitch stops at 80 and distance
        // at 15; the other way, pitch stops at 340 (that is, -20) and distance at 0.5.
        Host.Axis("Mouse Y", -10f);
        Host.Axis("Mouse ScrollWheel", -10f);
        Host.Run(5);
        Assert.Equal(80f, cam.transform.eulerAngles.x, 2);
        Assert.Equal(15f, orbit.distance, 3);

        Host.Axis("Mouse Y", 10f);
        Host.Axis("Mouse ScrollWheel", 10f);
        Host.Run(5);
        Assert.Equal(340f, cam.transform.eulerAngles.x, 2);
        Assert.Equal(0.5f, orbit.distance, 3);
    }

    [Theory]
    [InlineData(-3f)]
    [InlineData(-1f)]
    public void ComesInFrontOfAColliderBetweenTargetAndCamera(float z)
    {
        GameObject wall = Make("Wall");
        wall.transform.position = new Vector3(0f, 0f, z);
        Add<BoxCollider>(wall, b => b.size = new Vector3(4f, 4f, 0.2f));
        Live(wall);

        Host.Run(1);

        // The wall is 0.2 thick, so its near face is at z + 0.1: for a wall at -3 the camera stops
        // at z -2.9, at a distance of 2.9.
        Assert.Equal(-z - 0.1f, orbit.distance, 3);
        Assert.Equal(z + 0.1f, cam.transform.position.z, 3);
    }
}
