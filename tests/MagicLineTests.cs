/*
 * Plays the magic-line mode from the menu. A drawn and released line sends a spark along it to a
 * firework, and a tap bursts in place, now and then adding a glitter that flickers. Sparks and
 * star effects come from GameObjPool objects found by name. Each test ends by checking that all
 * three pools are back to 50 objects, so nothing taken out is lost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The magic line, its spark and its fireworks.</summary>
public class MagicLineTests : World
{
    private static GameObjPool Pool(string name) => GameObject.Find(name).GetComponent<GameObjPool>();

    private static void OpenMagicLine()
    {
        StartInMain();
        Player.Run("tap Canvas/play");
        Player.Wait(0.5f);
        Player.Run("tap Canvas/modes/magicLine");
        Player.Wait(0.5f);
        Assert.Equal("MagicLine", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AReleasedLineSendsItsSparkAlongToAFirework()
    {
        OpenMagicLine();
        Player.Run("down 500 500");
        Player.Run("move 700 500");
        LineRenderer line = GameObject.Find("Canvas/magicLine/line(Clone)").GetComponent<LineRenderer>();
        // As in the drawing screen, points fill every unit between pointer events, at z 89 here.
        for (int k = 0; k <= 200; k++)
        {
            Assert.Equal(-460f + k, line.GetPosition(1 + k).x, 3);
        }
        // Keeps the line's colour to show that the next line gets a different one.
        Assert.True(Vector3.Distance(line.GetPosition(201), new Vector3(-260, -40, 89)) <= 1);
        Color colour = line.startColor;
        Printed();
        Player.Run("up");
        Assert.Contains("[audio] linefire", Printed());
        GameObject spark = GameObject.Find("sparkPool/spark(Clone)");
        // On release, a spark from the pool starts near the line's start, on a scale different
        // from the line's points.
        Assert.InRange(spark.transform.position.x, -46f, -42f);

        Player.Wait(0.2f);
        // The line is destroyed within 0.2 s while the spark is still travelling, and no burst has
        // happened yet.
        Assert.True(line == null);
        Assert.True(spark.activeSelf);
        Assert.InRange(spark.transform.position.x, -45f, -27f);
        Assert.DoesNotContain("boom", Printed());
        Player.Wait(0.1f);
        // At the end of its path, the spark is deactivated and returned to the pool, and the stars
        // appear at that same point with the "boom" sound.
        Assert.Equal(new Vector3(-26, -3, 0), spark.transform.position);
        Assert.False(spark.activeSelf);
        Assert.Single(Pool("sparkPool").singleList, spark.transform);
        Assert.Contains("[audio] boom", Printed());
        Assert.Equal(new Vector3(-26, -3, 0), GameObject.Find("starPool/stars(Clone)").transform.position);
        Player.Wait(3);
        // Three seconds later, every effect has been returned to its pool, restoring 50 objects in
        // each.
        Assert.Equal((50, 50, 50), (Pool("sparkPool").singleList.Count, Pool("starPool").singleList.Count, Pool("colorStarPool").singleList.Count));
        Assert.Single(Pool("sparkPool").singleList, spark.transform);

        Player.Run("down 500 500");
        Assert.NotEqual(colour, GameObject.Find("Canvas/magicLine/line(Clone)").GetComponent<LineRenderer>().startColor);
    }

    [Fact]
    public void ATapBurstsAtTheTapSometimesWithAFlickeringGlitter()
    {
        OpenMagicLine();
        Image glitter = null;
        // The glitter appears only on some taps, so the test taps up to 30 times. It waits a
        // second between misses so each tap's effects finish.
        for (int i = 0; i < 30 && glitter == null; i++)
        {
            Player.Run("down 1200 300");
            Player.Run("up");
            GameObject spark = GameObject.Find("sparkPool/spark(Clone)");
            // A tap with no drag sends the spark nowhere: it stays at the tap point, is gone in
            // 0.1 s, and the stars burst at the same place.
            Assert.Equal(new Vector3(24, -23, 0), spark.transform.position);
            Player.Wait(0.1f);
            Assert.False(spark.activeSelf);
            Player.Wait(0.25f);
            Assert.Equal(new Vector3(24, -23, 0), GameObject.Find("starPool/stars(Clone)").transform.position);
            glitter = GameObject.Find("Canvas/magicLine/New Game Object")?.GetComponent<Image>();
            Player.Wait(glitter == null ? 1 : 0.05f);
        }
        string frame = glitter.sprite.name;
        // Glitter frames are named figura1 to figura7 with an "a" or "b" suffix, and no coloured
        // stars come out with them.
        Assert.Matches("^figura[1-7][ab]$", frame);
        Assert.Null(GameObject.Find("colorStarPool/colorStars(Clone)"));
        Player.Wait(0.1f);
        // After 0.1 s the frame switches between its "a" and "b" forms, which is the flicker.
        Assert.Equal(frame.Substring(0, 7) + (frame.EndsWith("a") ? "b" : "a"), glitter.sprite.name);
        Player.Wait(3);
        Assert.True(glitter == null);
        Assert.Equal((50, 50, 50), (Pool("sparkPool").singleList.Count, Pool("starPool").singleList.Count, Pool("colorStarPool").singleList.Count));
    }
}
