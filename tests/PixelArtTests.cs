/*
 * Plays pixel art from the menu: the pictures page opens a 10x10 board, and painting every cell
 * ends in success and a return to the page. Painting follows pointer entries into cells, so
 * presses and moves are aimed at cell centres through Press. Cells are found by their index row *
 * 10 + column.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The pixel-art pictures and painting them.</summary>
public class PixelArtTests : World
{
    private static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Row 2, column 3 is cell 23.
    /// </summary>
    private static Image Cell(int row, int column) => GameObject.Find("Canvas/board/pixels/" + (row * 10 + column)).GetComponent<Image>();

    /// <summary>
    /// Cells are 50 units apart: column 0 is at x 735 and row 0 at y 765, and rows go down the
    /// screen. For example, row 9, column 9 is pressed at (1185, 315).
    /// </summary>
    private static void Press(int row, int column, string command = "down") => Player.Run($"{command} {735 + 50 * column} {765 - 50 * row}");

    [Fact]
    public void PicturesAreListedOnPagesAndOneOpensForPainting()
    {
        StartInMain();
        Player.Run("tap Canvas/play");
        Player.Wait(0.5f);
        Player.Run("tap Canvas/modes/pixelArt");
        Player.Wait(0.5f);
        Assert.Equal("ChoosePixelArt", Scene);
        Assert.Equal("pixel_1", GameObject.Find("Canvas/content/0/cells/cell0").GetComponent<Image>().sprite.name);
        Assert.Null(GameObject.Find("Canvas/content/0/cells/cell1"));
        Printed();
        Player.Run("tap Canvas/content/0/cells/cell0");
        Player.Wait(0.5f);
        Assert.Equal("PixelArt", Scene);
        // The board shows a 200-wide texture, and the banner is hidden on entering.
        Assert.Equal(200, GameObject.Find("Canvas/board/show").GetComponent<RawImage>().texture.width);
        Assert.Contains("[android] hideBanner", Printed());
    }

    [Fact]
    public void EachCellTakesTheColourOncePerEntryAndTheFullPictureSucceeds()
    {
        StartInMain();
        PlayerPrefs.SetString("nowPixelImageName", "pixel_1");
        SceneManager.LoadScene("PixelArt");
        Frames(2);
        // Hints exist only after the help button is tapped.
        Assert.Null(GameObject.Find("Canvas/board/pixels/0/hint"));
        Player.Run("tap Canvas/help");
        Assert.Equal(Color.white, GameObject.Find("Canvas/board/pixels/99/hint").GetComponent<Image>().color);

        Player.Run("tap Canvas/palette/color4");
        Press(0, 0);
        Player.Run("tap Canvas/palette/white");
        // Choosing white after painting leaves the painted cell as it is.
        Assert.Equal(Draw.colors[4], Cell(0, 0).color);
        Press(0, 1, "move");
        // Entering cell (0,0) again during the same drag paints it once more, now white, so each
        // entry counts and not only the first.
        Press(0, 0, "move");
        Player.Run("up");
        Assert.Equal((Color.white, Color.white), (Cell(0, 0).color, Cell(0, 1).color));

        for (int row = 0; row < 10; row++)
        {
            Press(row, 0);
            // Stops before index 99, leaving the last cell unpainted so that success can be shown
            // to wait for it.
            for (int column = 1; column < 10 && row * 10 + column < 99; column++)
            {
                Press(row, column, "move");
            }
            Player.Run("up");
        }
        Assert.False(GameObject.Find("Canvas/board/pixels/99").GetComponent<Image>().color == Color.white);
        Assert.Null(GameObject.Find("Canvas/success"));
        Printed();
        // Painting cell 99 completes the board, which shows the success title and plays its sound.
        Press(9, 9);
        Player.Run("up");
        Assert.NotNull(GameObject.Find("Canvas/success/title"));
        Assert.Contains("[audio] success", Printed());
        Player.Wait(2.4f);
        Assert.Equal("PixelArt", Scene);
        // The return to the page comes between 2.4 s and 2.6 s after success; the banner is shown
        // again and a pause with "success" is reported.
        Player.Wait(0.2f);
        Assert.Equal("ChoosePixelArt", Scene);
        Assert.Contains("[android] showBanner\n[android] gamePause 1 success", Printed().Replace("\r", ""));
    }
}
