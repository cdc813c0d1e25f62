/*
 * Checks that Rotate2 at speed 45 turns a transform by −45 degrees of yaw in one second, which
 * reads as 315.
 */
using UnityEngine;
using Xunit;

public class Rotate2Tests : SceneTest
{
    [Fact]
    public void TurnsAboutTheDownAxisAtSpeedDegreesPerSecond()
    {
        GameObject go = Make("Spinner");
        Add<Rotate2>(go, r => r.speed = 45f);
        Live(go);

        Host.RunSeconds(1f);

        Assert.Equal(315f, go.transform.eulerAngles.y, 2);
    }
}
