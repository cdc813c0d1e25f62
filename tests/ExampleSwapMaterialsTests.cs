/*
 * Checks that ExampleSwapMaterials, given three materials and a 0.1 second interval, shows
 * material floor(time / 0.1) mod 3 as the shared material every frame. For example, at time 0.35
 * that is 3 mod 3 = 0, the first material again. Forty frames must carry time past 0.3 so that the
 * wrap is covered.
 */
using UnityEngine;
using Xunit;

public class ExampleSwapMaterialsTests : SceneTest
{
    [Fact]
    public void SharedMaterialStepsWithTimeAndWraps()
    {
        GameObject go = Make("Swap");
        Renderer rend = Add<MeshRenderer>(go);
        var materials = new[] { new Material(), new Material(), new Material() };
        Add<ExampleSwapMaterials>(go, s =>
        {
            s.materials = materials;
            s.changeInterval = 0.1f;
        });
        Live(go);

        for (int frame = 0; frame < 40; frame++)
        {
            Host.Run(1);
            Assert.Same(materials[Mathf.FloorToInt(Time.time / 0.1f) % 3], rend.sharedMaterial);
        }
        Assert.True(Time.time > 0.3f);
    }
}
