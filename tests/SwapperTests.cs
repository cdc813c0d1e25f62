/*
 * Adds each of nine swapper types to a live object holding three characters, then checks that only
 * the first is active, that a click one slot left of its button leaves the first shown, and that
 * three clicks on its button show the second, the third and then the first again.
 */
using System;
using UnityEngine;
using Xunit;

public class SwapperTests : SceneTest
{
    [Theory]
    [InlineData(typeof(Swapper1), 0)]
    [InlineData(typeof(Swapper2), 1)]
    [InlineData(typeof(Swapper3), 2)]
    [InlineData(typeof(Swapper4), 0)]
    [InlineData(typeof(Swapper5), 1)]
    [InlineData(typeof(Swapper6), 2)]
    [InlineData(typeof(Swapper7), 0)]
    [InlineData(typeof(Swapper8), 1)]
    [InlineData(typeof(Swapper9), 2)]
    public void ShowsTheFirstThenEachClickShowsTheNextAndWraps(Type swapper, int place)
    {
        var characters = new[] { Live(Make("A")), Live(Make("B")), Live(Make("C")) };
        GameObject go = Make("Swapper");
        var script = (Component)go.AddComponent(swapper);
        swapper.GetField("character").SetValue(script, characters);
        Live(go);
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(characters, c => c.activeSelf));

        // Buttons are 75 pixels apart, starting 35 in from the right edge; for example, place 2 on
        // an 800-wide screen gives x = 800 - 35 - 150 = 615.
        float x = Screen.width - 35 - 75 * place;
        Host.Click(x - 75, 35);
        Host.Run(1);
        Assert.True(characters[0].activeSelf);

        foreach (int shown in new[] { 1, 2, 0 })
        {
            Host.Click(x, 35);
            Host.Run(1);
            Assert.Equal(new[] { shown == 0, shown == 1, shown == 2 }, Array.ConvertAll(characters, c => c.activeSelf));
        }
    }
}
