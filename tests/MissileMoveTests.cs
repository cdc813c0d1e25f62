/*
 * Adds MissileMove to twenty missiles. After the first frame each must be pitched 90 degrees, then
 * move along its up axis at a whole-number speed from 55 to 84.
 */
using UnityEngine;
using Xunit;

public class MissileMoveTests : SceneTest
{
    [Fact]
    public void TiltsAtStartAndFliesAlongUpAtAWholeSpeedFrom55To84()
    {
        var missiles = new GameObject[20];
        for (int i = 0; i < missiles.Length; i++)
            Add<MissileMove>(missiles[i] = Live(Make("Missile")));
        Host.Run(1);

        foreach (GameObject m in missiles)
        {
            Assert.True(m.transform.rotation == Quaternion.Euler(90f, 0f, 0f));
            Vector3 before = m.transform.position;
            Host.Run(1);
            Vector3 step = m.transform.position - before;
            // Speed is the frame's step divided by Time.deltaTime. The twenty missiles give twenty
            // samples, each of which must be whole to two decimals.
            float speed = step.magnitude / Time.deltaTime;
            Assert.True(Vector3.Angle(step, m.transform.up) < 0.1f);
            Assert.InRange(speed, 54.99f, 84.01f);
            Assert.Equal(System.Math.Round(speed), speed, 2);
        }
    }
}
