/*
 * Exercises the coloring book from the page of pictures to the drawing screen. It covers colour
 * conversion, strokes with each brush and width, undo and restart, stickers, and snapshots saved
 * under the persistent Screenshot folder. Most tests open the Draw scene directly through OpenDraw
 * and feed pointer commands through Stroke. Results are read from Draw's lines list, from the
 * scene objects found by path, and from the printed log. Screen points map to positions offset by
 * (960, 540): a press at (500, 500) lands at x -460, y -40.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The coloring book's pages and the drawing screen.</summary>
public class DrawTests : World
{
    /// <summary>
    /// Folder where saved pictures are written and read as "&lt;name&gt;.png"; tests create it
    /// before writing into it.
    /// </summary>
    private static string Screenshots => Application.persistentDataPath + "/Screenshot";

    /// <summary>
    /// Sets the picture name in PlayerPrefs before loading Draw, so the scene opens frog_1. Two
    /// frames let the scene build before the Draw component is looked up.
    /// </summary>
    private static Draw OpenDraw()
    {
        StartInMain();
        Directory.CreateDirectory(Screenshots);
        PlayerPrefs.SetString("nowBaseImageName", "frog_1");
        SceneManager.LoadScene("Draw");
        Frames(2);
        return GameObject.Find("Canvas/draw").GetComponent<Draw>();
    }

    /// <summary>
    /// Presses at the first x,y pair, moves through each later pair, then releases; a single pair
    /// is therefore a plain tap.
    /// </summary>
    private static void Stroke(params int[] points)
    {
        Player.Run($"down {points[0]} {points[1]}");
        for (int i = 2; i < points.Length; i += 2)
        {
            Player.Run($"move {points[i]} {points[i + 1]}");
        }
        Player.Run("up");
    }

    private static bool Active(string path) => GameObject.Find(path) != null;

    [Fact]
    public void HexColoursAreTheBytesThatAPictureHolds()
    {
        Color green = Draw.HexToColor(0x00FF00);
        Assert.Equal((0f, 1f, 0f, 1f), (green.r, green.g, green.b, green.a));
        var png = new MemoryStream();
        // Writes a one-pixel RGBA PNG from raw bytes and loads it back, so HexToColor's result is
        // compared with a colour exactly as a picture file stores it, byte rounding included.
        new StbImageWriteSharp.ImageWriter().WritePng(new byte[] { 254, 124, 0, 255 }, 1, 1, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
        var picture = new Texture2D(1, 1);
        picture.LoadImage(png.ToArray());
        Color read = picture.GetPixel(0, 0);
        Color hex = Draw.HexToColor(31998);
        Assert.Equal((read.r, read.g, read.b, read.a), (hex.r, hex.g, hex.b, hex.a));
    }

    [Fact]
    public void BookPageShowsItsPicturesAndSavedThumbnailsAndOpensThePicture()
    {
        StartInMain();
        Directory.CreateDirectory(Screenshots);
        // A 4x3 PNG stands as the saved drawing for frog_1; its width and height are checked later
        // to show that this file was loaded.
        File.WriteAllBytes(Screenshots + "/frog_1.png", new Texture2D(4, 3).EncodeToPNG());
        Player.Run("tap Canvas/play");
        Player.Wait(0.5f);
        Player.Run("tap Canvas/modes/frog");
        Player.Wait(0.5f);
        Transform cells = GameObject.Find("Canvas/content/0/cells").transform;
        Assert.Equal("frog_1", cells.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal(4, cells.GetChild(0).GetChild(0).GetChild(1).GetComponent<RawImage>().texture.width);
        Assert.True(Active("Canvas/content/0/cells/cell0/frame/saved"));
        // Only one picture belongs to this page, so no second cell exists.
        Assert.False(Active("Canvas/content/0/cells/cell1"));

        Player.Run("tap Canvas/content/0/cells/cell0");
        Player.Wait(0.5f);
        Assert.Equal("Draw", SceneManager.GetActiveScene().name);
        Assert.Equal("frog_1", GameObject.Find("Canvas/draw/baseImg").GetComponent<Image>().sprite.name);
        // The height of 3 shows that the saved drawing is laid over the base picture when it is
        // opened.
        Assert.Equal(3, GameObject.Find("Canvas/draw/lastImg").GetComponent<RawImage>().texture.height);
    }

    [Fact]
    public void StrokesTakeTheChosenColourWidthAndBrush()
    {
        Draw draw = OpenDraw();
        Stroke(500, 500, 700, 500);
        LineRenderer first = draw.lines[0].GetComponent<LineRenderer>();
        // Dragging from x 500 to 700 gives 202 points: one at the press and one per unit moved
        // after it. The default is width 1 in green.
        Assert.Equal((202, 1f, Color.green), (first.positionCount, first.startWidth, first.endColor));
        for (int k = 0; k <= 200; k++)
        {
            // Point 1 + k sits at x -460 + k, so the line is filled at one-unit steps between the
            // pointer events, not only at the two events.
            Assert.Equal(-460f + k, first.GetPosition(1 + k).x, 3);
        }
        Assert.True(Vector3.Distance(first.GetPosition(201), new Vector3(-260, -40, 90)) <= 1);
        Assert.Equal(Color.green, GameObject.Find("stars(Clone)").GetComponent<ParticleSystem>().main.startColor);
        Assert.Contains("[audio] water", Printed());

        // Each lineSize tap changes the width for the next stroke: 3 here, then 6, then 1 for the
        // eraser.
        Player.Run("tap Canvas/lineSize");
        Player.Run("tap Canvas/brushes/gradient(Clone)/color");
        Stroke(500, 600, 520, 600);
        LineRenderer second = draw.lines[1].GetComponent<LineRenderer>();
        Assert.Equal((3f, Draw.colors[0]), (second.endWidth, second.startColor));
        // A later line gets a higher sorting order, so it draws over earlier ones.
        Assert.True(second.sortingOrder > first.sortingOrder);

        Player.Run("tap Canvas/lineSize");
        Player.Run("tap Canvas/brushes/severalColor_brush(Clone)/color");
        Stroke(500, 700, 520, 700);
        LineRenderer third = draw.lines[2].GetComponent<LineRenderer>();
        var seen = new HashSet<Color>();
        // Eight samples half a second apart must all come from Draw.colors and include at least
        // two different ones. This shows the several-colour brush cycles over time while
        // draw.lineColor stays colors[0].
        for (int i = 0; i < 8; i++)
        {
            Assert.Contains(third.startColor, Draw.colors);
            seen.Add(third.startColor);
            Player.Wait(0.5f);
        }
        Assert.True(seen.Count > 1);
        Assert.Equal(6f, third.startWidth);
        Assert.Equal(Draw.colors[0], draw.lineColor);

        Player.Run("tap Canvas/lineSize");
        Player.Run("tap Canvas/brushes/eraser/color");
        // Down and move without an up, so the eraser's effect can be checked while the stroke is
        // still in progress.
        Player.Run("down 300 300");
        Player.Run("move 340 300");
        Assert.Equal(Color.white, draw.lines[3].GetComponent<LineRenderer>().startColor);
        Assert.Equal(1f, draw.lines[3].GetComponent<LineRenderer>().startWidth);
        Assert.True(draw.eraserVFX.activeSelf);
        // The effect goes off after 0.1 s without movement, comes back on the next move, and goes
        // off for good on release.
        Player.Wait(0.1f);
        Assert.False(draw.eraserVFX.activeSelf);
        Player.Run("move 380 300");
        Assert.True(draw.eraserVFX.activeSelf);
        Player.Run("up");
        Assert.False(draw.eraserVFX.activeSelf);

        // The trailing 8 in the tap command ends with Draw.colors[7] as the stroke colour.
        Player.Run("tap Canvas/brushes/solid(Clone)/color 8");
        Stroke(500, 800, 520, 800);
        Assert.Equal(Draw.colors[7], draw.lines[4].GetComponent<LineRenderer>().startColor);
    }

    [Fact]
    public void UndoRemovesTheLastStepAndRestartClearsAllWithTheSnapshot()
    {
        Draw draw = OpenDraw();
        Button undo = GameObject.Find("Canvas/undo").GetComponent<Button>();
        // Undo is disabled while there is nothing to undo, and it is disabled again once the last
        // line is removed.
        Assert.False(undo.interactable);
        Stroke(500, 500, 600, 500);
        Stroke(500, 600, 600, 600);
        GameObject last = draw.lines[1];
        Player.Run("tap Canvas/undo");
        // Undo destroys the line object itself, not just its entry in the list; a destroyed Unity
        // object compares equal to null.
        Assert.True(last == null);
        Assert.Single(draw.lines);
        Assert.True(undo.interactable);
        Player.Run("tap Canvas/undo");
        Assert.Empty(draw.lines);
        Assert.False(undo.interactable);

        Stroke(500, 500, 600, 500);
        // A saved picture exists before restart, so the test can show that restart deletes it as
        // well as the lines.
        File.WriteAllBytes(Screenshots + "/frog_1.png", new Texture2D(4, 3).EncodeToPNG());
        Player.Run("tap Canvas/restart");
        Player.Wait(1);
        Transform panel = GameObject.Find("Canvas/restartMask/panel").transform;
        Player.Run("tap Canvas/restartMask/panel/yes");
        Assert.Empty(draw.lines);
        Assert.False(File.Exists(Screenshots + "/frog_1.png"));
        Player.Wait(0.45f);
        // The panel shrinks for about half a second. After that, its mask is deactivated and its
        // scale is reset to one, ready for the next opening.
        Assert.True(panel.localScale.x < 0.5f);
        Player.Wait(0.1f);
        Assert.False(panel.parent.gameObject.activeSelf);
        Assert.Equal(Vector3.one, panel.localScale);
    }

    [Fact]
    public void StickersArePlacedDraggedResizedAndErased()
    {
        Draw draw = OpenDraw();
        Player.Run("tap Canvas/sticker");
        // Opening the sticker panel reports a pause to the Android side.
        Assert.Contains("[android] gamePause 1 showStick", Printed());
        Player.Run("tap Canvas/stickerMask/panel/types/type2");
        Assert.True(Active("Canvas/stickerMask/panel/types/type2/typeMark"));
        Player.Run("tap Canvas/stickerMask/panel/stickers/stickerButton(Clone)");
        Assert.Equal("col_2_1", draw.nowSticker.name);
        Player.Wait(0.5f);
        Assert.False(Active("Canvas/stickerMask"));

        // A tap with a sticker chosen places it at the tap point instead of drawing a line. The
        // sticker is added to draw.lines, which undo and the eraser work through.
        Stroke(600, 400);
        GameObject sticker = draw.lines[0];
        Assert.Equal(new Vector3(-360, -140, 90), sticker.transform.position);
        Assert.Equal(new Vector2(64, 64), ((RectTransform)sticker.transform).sizeDelta);

        // A drag that starts on the sticker moves it by the drag, (100, 50), instead of placing a
        // new one.
        Stroke(600, 400, 700, 450);
        Assert.Equal(new Vector3(-260, -90, 90), sticker.transform.position);
        Assert.Equal(1f, sticker.transform.localScale.x);
        // Each tap on an existing sticker steps its scale through 1.5, 2, 0.75 and back to 1. None
        // of these taps adds a sticker, as the single entry afterwards shows.
        foreach (float scale in new[] { 1.5f, 2f, 0.75f, 1f })
        {
            Stroke(700, 450);
            Assert.Equal(scale, sticker.transform.localScale.x);
        }
        Assert.Single(draw.lines);

        Player.Run("tap Canvas/brushes/eraser/color");
        // Clears the log so that the erase sound checked below comes from this stroke.
        Printed();
        Stroke(600, 450, 650, 450, 700, 450);
        // Erasing drops the sticker from the list at once, but destroys the object only after half
        // a second.
        Assert.DoesNotContain(sticker, draw.lines);
        Assert.Contains("[audio] erase_sticker", Printed());
        Player.Wait(0.5f);
        Assert.True(sticker == null);
    }

    [Fact]
    public void SnapshotIsSavedShownAsThumbnailAndReloaded()
    {
        OpenDraw();
        Player.Run("tap Canvas/snapshot");
        // The preview holds a 960-pixel-wide capture.
        Assert.Equal(960, GameObject.Find("Canvas/shotMask/panel/showImage/image").GetComponent<Image>().sprite.texture.width);
        Player.Run("tap Canvas/shotMask/panel/save");
        Assert.True(File.Exists(Screenshots + "/frog_1.png"));
        // The save button is disabled after one save, and a pause with "save" is reported.
        Assert.False(GameObject.Find("Canvas/shotMask/panel/save").GetComponent<Button>().interactable);
        Assert.Contains("[android] gamePause 0 save", Printed());
        Player.Run("tap Canvas/shotMask/panel/close");
        Player.Wait(0.5f);
        Assert.False(Active("Canvas/shotMask"));

        Player.Run("tap Canvas/back");
        Player.Wait(0.1f);
        // Back on the book page, the cell's thumbnail is the snapshot just saved, 960 wide.
        Assert.Equal(960, GameObject.Find("Canvas/content/0/cells/cell0/frame/saved").GetComponent<RawImage>().texture.width);
        Player.Run("tap Canvas/content/0/cells/cell0");
        Player.Wait(0.5f);
        // Reopening the picture loads the saved 960x540 snapshot over the base image.
        Assert.Equal(540, GameObject.Find("Canvas/draw/lastImg").GetComponent<RawImage>().texture.height);
    }
}
