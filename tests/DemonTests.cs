/*
 * Checks Demon's growth cycle. At speed 100 its scale grows by about 100 per second up to 200,
 * then falls below 5 while the object is still active. A second later the object is inactive with
 * its scale reset to one, and re-enabling it starts the growth again.
 */
using UnityEngine;
using Xunit;

public class DemonTests : SceneTest
{
    [Fact]
    public void GrowsTo200ThenSnapsAndDeactivatesAndRegrowsWhenEnabled()
    {
        GameObject go = Make("Demon");
        Add<Demon>(go, d => d.speed = 100f);
        Live(go);

        Host.RunSeconds(1f);
        Assert.InRange(go.transform.localScale.x, 95f, 105f);
        float max = 0f;
        // Steps at most 60 frames and stops on the first frame the scale falls, so max holds the
        // peak.
        for (int i = 0; i < 60 && go.transform.localScale.x >= max; i++)
        {
            max = go.transform.localScale.x;
            Host.Run(1);
        }
        Assert.InRange(max, 199f, 201f);
        Assert.True(go.transform.localScale.x < 5f);
        Assert.True(go.activeSelf);

        Host.RunSeconds(1f);
        Assert.False(go.activeSelf);
        Assert.Equal(Vector3.one, go.transform.localScale);

        go.SetActive(true);
        Host.Run(1);
        Assert.InRange(go.transform.localScale.x, 2.9f, 3.1f);
    }
}
