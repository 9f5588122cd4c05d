/*
 * Checks small helpers on their own, without a scene, except for the notched-screen layout test.
 * Packer's float packing is tested for each argument count, SetChildsTop's sibling ordering and
 * the notched-screen checks that change the layout of Main. Tests that set Screen.width and
 * Screen.height rely on the detection reading those values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The helpers.</summary>
public class HelperTests : World
{
    [Fact]
    public void PackerPacksClampedValuesIntoTheirBitFields()
    {
        // Four arguments give 6-bit fields at bits 0, 6, 12 and 18, each input clamped to 0..1 and
        // scaled by 63.
        Assert.Equal(63f, Packer.ToFloat(1, 0, 0, 0));
        Assert.Equal(63f * (1 << 18), Packer.ToFloat(0, 0, 0, 1));
        // Inputs 2 and 5 clamp to 1, giving 63 at bits 0 and 6. 0.5 * 63 = 31.5 is cut to 31 at
        // bit 12, and -1 clamps to 0.
        Assert.Equal(63 + (31 << 12) + (63 << 6), Packer.ToFloat(2, 5, 0.5f, -1));
        Assert.Equal(Packer.ToFloat(1, 1, 0.5f, 0), Packer.ToFloat(new Vector4(3, 1, 0.5f, -2)));

        Assert.Equal(255f, Packer.ToFloat(1, 0, 0));
        // Three arguments use 8-bit fields at bits 0, 8 and 16: -1 gives 0, 0.5 * 255 gives 127,
        // and 9 clamps to 255.
        Assert.Equal(255f * (1 << 16) + (127 << 8), Packer.ToFloat(-1, 0.5f, 9));

        Assert.Equal(4095f, Packer.ToFloat(1, -1));
        // Two arguments use 12-bit fields: -3 gives 0, and 0.5 * 4095 = 2047.5 is cut to 2047 at
        // bit 12.
        Assert.Equal(2047f * (1 << 12), Packer.ToFloat(-3, 0.5f));
    }

    [Fact]
    public void SetChildsTopPutsChildZeroLast()
    {
        var parent = new GameObject("stack").AddComponent<SetChildsTop>();
        foreach (string name in new[] { "a_1", "a_0", "a_2" })
        {
            new GameObject(name).transform.SetParent(parent.transform);
        }
        parent.SetChilsPos();
        // Children end ordered by their name suffix, highest first, so "a_0" is the last sibling
        // and draws on top.
        Assert.Equal("a_2 a_1 a_0", string.Join(" ", new[] { 0, 1, 2 }.Select(i => parent.transform.GetChild(i).name)));
    }

    [Fact]
    public void NotchedScreenIsFoundAndItsSafeAreaIsTheWholeScreen()
    {
        Screen.width = 2436;
        Screen.height = 1125;
        Assert.True(LoadingControl.IsIphoneX());
        Rect area = IosSDK.GetSafeArea();
        Assert.Equal((0f, 0f, 2436f, 1125f), (area.x, area.y, area.width, area.height));
    }

    [Theory]
    [InlineData(2688, 1242, 75)]
    [InlineData(1920, 1080, 0)]
    public void NotchedScreensInsetTheBackgroundsAndShowTheSideBars(int width, int height, int inset)
    {
        Screen.width = width;
        Screen.height = height;
        Assert.Equal(inset > 0, LoadingControl.IsIphoneX());
        StartInMain();
        var bg = (RectTransform)GameObject.Find("Canvas/bg").transform;
        Assert.Equal((inset, -inset), (bg.offsetMin.x, bg.offsetMax.x));
        Assert.Equal(inset > 0, GameObject.Find("Canvas/right") != null && GameObject.Find("Canvas/left") != null);
        // On a notched screen the backgrounds are inset 75 on each side, the side bars exist and
        // the right-hand UI moves 80 to the left; a plain 1920x1080 screen keeps none of these.
        Assert.Equal(inset > 0 ? -80 : 0, ((RectTransform)GameObject.Find("Canvas/rightUI").transform).anchoredPosition.x);
    }
}
