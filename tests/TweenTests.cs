/*
 * Drives the button and title scale animations frame by frame with the World helpers and checks
 * the scale at set frame counts; the title test then loads another scene and checks that nothing
 * printed an error.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game's animations, which run with the frames.</summary>
public class TweenTests : World
{
    [Fact]
    public void ButtonShrinksAndGrowsBackIgnoringClicksMeanwhile()
    {
        var button = new GameObject("play").AddComponent<BtnScaleAni>();
        button.BtnAni_Scale();
        Frames(18);
        Assert.Equal(0.8f, button.transform.localScale.x, 3);
        button.BtnAni_Scale();
        Frames(18);
        Assert.Equal(1f, button.transform.localScale.y, 3);
        Frames(2);
        button.BtnAni_Scale();
        Frames(9);
        Assert.True(button.transform.localScale.x < 0.95f);
    }

    [Fact]
    public void ElasticTitleLoopsUntilItsSceneEnds()
    {
        // An empty builder gives LoadScene a scene with nothing in it to switch to, which ends the
        // title's scene.
        SceneManager.builders["Next"] = () => { };
        var title = new GameObject("title").AddComponent<QElastic>();
        Frames(24);
        Assert.Equal(1.03f, title.transform.localScale.y, 3);
        Frames(24);
        Assert.Equal(0.97f, title.transform.localScale.y, 3);
        Frames(36);
        Assert.Equal(1.03f, title.transform.localScale.y, 3);
        SceneManager.LoadScene("Next");
        Frames(120);
        Assert.DoesNotContain("[error]", Printed());
    }
}
