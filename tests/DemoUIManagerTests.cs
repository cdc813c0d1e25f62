/*
 * Drives DemoUIManager through one dissolve-and-restore cycle for either the box or the Ethan
 * figure, each built from renderers carrying two materials apiece. Pressing dissolve swaps the
 * button for a scrollbar, and the scrollbar size and every material's _BurnAmount climb together.
 * When the burn ends, the restore button appears. Pressing restore resets the bar and the burn to
 * zero and shows the dissolve button again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DemoUIManagerTests : SceneTest
{
    /// <summary>
    /// Makes a live object named for the control and adds the requested Selectable to it.
    /// </summary>
    private static T Control<T>(string name) where T : Selectable => Add<T>(Live(Make(name)));

    [Theory]
    [InlineData("Box")]
    [InlineData("Ethan")]
    public void DissolveBurnsTheMaterialsAndRestoreBringsThemBack(string which)
    {
        GameObject box = Make("Box");
        // The box has two child mesh renderers and Ethan has one skinned renderer, so the dissolve
        // must reach every renderer under its object.
        var boxRenderers = new Renderer[] { Add<MeshRenderer>(Make("Cube", box.transform)), Add<MeshRenderer>(Make("Lid", box.transform)) };
        GameObject ethan = Make("Ethan");
        var ethanRenderers = new Renderer[] { Add<SkinnedMeshRenderer>(Make("Body", ethan.transform)) };
        // Each renderer gets two materials, so the checks cover every material and not just the
        // first.
        foreach (Renderer r in boxRenderers.Concat(ethanRenderers))
            r.materials = new[] { new Material(), new Material() };
        Live(box);
        Live(ethan);

        GameObject ui = Make("UI");
        // The callback fills every reference before the UI object is made live below.
        DemoUIManager manager = Add<DemoUIManager>(ui, m =>
        {
            m.boxGameObject = box;
            m.boxRotateToggle = Control<Toggle>("BoxToggle");
            m.dissolveBoxButton = Control<Button>("DissolveBox");
            m.boxScrollbar = Control<Scrollbar>("BoxBar");
            m.reShowBoxButton = Control<Button>("ReShowBox");
            m.ethanGameObject = ethan;
            m.ethanRotateToggle = Control<Toggle>("EthanToggle");
            m.dissolveEthanButton = Control<Button>("DissolveEthan");
            m.ethanScrollbar = Control<Scrollbar>("EthanBar");
            m.reShowEthanButton = Control<Button>("ReShowEthan");
        });
        Live(ui);
        bool isBox = which == "Box";
        Button dissolve = isBox ? manager.dissolveBoxButton : manager.dissolveEthanButton;
        Scrollbar bar = isBox ? manager.boxScrollbar : manager.ethanScrollbar;
        Button restore = isBox ? manager.reShowBoxButton : manager.reShowEthanButton;
        // Flattens the chosen object's renderers into all their materials: 2 renderers × 2 gives 4
        // for the box, and 1 × 2 gives 2 for Ethan.
        Material[] materials = (isBox ? boxRenderers : ethanRenderers).SelectMany(r => r.materials).ToArray();
        // Active flags in the order dissolve button, scrollbar, restore button.
        bool[] Shown() => new[] { dissolve.gameObject.activeSelf, bar.gameObject.activeSelf, restore.gameObject.activeSelf };

        Assert.Equal(new[] { true, false, false }, Shown());
        dissolve.onClick.Invoke();
        Assert.Equal(new[] { false, true, false }, Shown());
        Host.RunSeconds(1f);
        // After 1 s the bar reads 0.2, a rate of 0.2 per second, so the burn reaches 1 at about 5
        // s, which the next 4.2 s pass.
        Assert.Equal(0.2f, bar.size, 2);
        Assert.All(materials, m => Assert.Equal(bar.size, m.GetFloat("_BurnAmount")));

        Host.RunSeconds(4.2f);
        Assert.Equal(new[] { false, false, true }, Shown());
        Assert.All(materials, m => Assert.True(m.GetFloat("_BurnAmount") >= 1f));

        // Restore must zero both the bar and each material, not only change which controls are
        // shown.
        restore.onClick.Invoke();
        Assert.Equal(new[] { true, false, false }, Shown());
        Assert.Equal(0f, bar.size);
        Assert.All(materials, m => Assert.Equal(0f, m.GetFloat("_BurnAmount")));
    }
}
