/*
 * Tests CameraShake on a camera object started at local (1, 2, 3). Shake(0.2, 0.5) must move x and
 * y by at most 0.5 each frame, leave z alone, give more than five distinct positions over ten
 * samples and restore the start two frames after the 0.2 s, which is ten 0.02 s frames. A shake
 * begun during another must still restore the first start, not the jittered position at the second
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CameraShakeTests : SceneTest
{
    [Fact]
    public void ShakeJittersXAndYWithinMagnitudeThenRestores()
    {
        GameObject cam = Make("Camera");
        cam.transform.localPosition = new Vector3(1f, 2f, 3f);
        CameraShake shake = Add<CameraShake>(Live(cam));
        Host.Run(1);

        shake.Shake(0.2f, 0.5f);
        var seen = new List<Vector3> { cam.transform.localPosition };
        for (int i = 0; i < 9; i++)
        {
            Host.Run(1);
            seen.Add(cam.transform.localPosition);
        }

        Assert.All(seen, p =>
        {
            Assert.InRange(p.x, 0.5f, 1.5f);
            Assert.InRange(p.y, 1.5f, 2.5f);
            Assert.Equal(3f, p.z);
        });
        Assert.True(new HashSet<Vector3>(seen).Count > 5);
        Host.Run(2);
        Assert.Equal(new Vector3(1f, 2f, 3f), cam.transform.localPosition);
    }

    [Fact]
    public void AShakeStartedDuringAnotherStillRestoresTheStart()
    {
        GameObject cam = Make("Camera");
        cam.transform.localPosition = new Vector3(1f, 2f, 3f);
        CameraShake shake = Add<CameraShake>(Live(cam));
        Host.Run(1);

        shake.Shake(0.2f, 0.5f);
        Host.Run(3);
        shake.Shake(0.2f, 0.5f);
        Host.Run(15);
        Assert.Equal(new Vector3(1f, 2f, 3f), cam.transform.localPosition);
    }
}
