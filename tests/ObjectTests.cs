/*
 * Checks the game's objects against the engine's frame loop, timers and scene loads. The tests
 * cover the single AudioManager kept across scenes, the object pool, a toggle button's cooldown
 * and the delayed, one-time scene switch. Frames steps the loop; 30 frames make half a second,
 * which the cooldown and scene-delay tests depend on. Set writes a field by name before the object
 * starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game's scripts on the engine's objects, frames, timers and scene switches.</summary>
public class ObjectTests : World
{
    [Fact]
    public void ASecondAudioManagerDestroysItselfAndTheFirstOutlivesTheScene()
    {
        SceneManager.builders["Next"] = () => new GameObject("next");
        GameObject first = null;
        GameObject second = null;
        Engine.Build(() =>
        {
            first = new GameObject("first");
            first.AddComponent<AudioSource>();
            first.AddComponent<AudioManager>();
            second = new GameObject("second");
            second.AddComponent<AudioSource>();
            second.AddComponent<AudioManager>();
        });
        Frames(1);
        // After one frame the second AudioManager has destroyed itself, because an instance
        // already exists.
        Assert.True(second == null);
        SceneManager.LoadScene("Next");
        Frames(1);
        Assert.NotNull(GameObject.Find("next"));
        // The first one survives the load of "Next" and stays the shared instance.
        Assert.True(first != null);
        Assert.Same(first.GetComponent<AudioManager>(), AudioManager.instance);
    }

    [Fact]
    public void PoolMakesFiftyInactiveClonesAndFiftyMoreWhenEmpty()
    {
        var prefab = new GameObject("spark");
        GameObjPool pool = null;
        Engine.Build(() => pool = Set(new GameObject("pool").AddComponent<GameObjPool>(), "prefab", prefab));
        Frames(1);
        Assert.Equal(50, pool.singleList.Count);
        Assert.All(pool.singleList, t => Assert.False(t.gameObject.activeSelf));
        GameObject popped = pool.PopObj();
        Assert.True(popped.activeInHierarchy);
        Assert.NotSame(prefab, popped);
        for (int i = 0; i < 49; i++)
        {
            pool.PopObj();
        }
        Assert.Empty(pool.singleList);
        pool.PopObj();
        // Popping from an empty pool makes 50 more clones and hands out one of them, leaving 49 in
        // the list and 100 children in all.
        Assert.Equal(49, pool.singleList.Count);
        Assert.Equal(100, pool.transform.childCount);
        pool.PushObj(popped);
        // Pushing back deactivates the object and returns it to the list.
        Assert.False(popped.activeSelf);
        Assert.Equal(50, pool.singleList.Count);
    }

    [Fact]
    public void KeyControlFlipsItsKeyAndIgnoresClicksWithinItsCooldown()
    {
        KeyControl key = null;
        Engine.Build(() => key = Set(Set(new GameObject().AddComponent<KeyControl>(), "controlKeyName", "bgmKey"), "cd", 0.5f));
        Frames(1);
        // At start the key is set to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("bgmKey"));
        key.OnBtnClick();
        // Two clicks inside the 0.5 s cooldown flip the key only once.
        key.OnBtnClick();
        Assert.Equal(0, PlayerPrefs.GetInt("bgmKey"));
        // After 31 frames the cooldown is over and a click flips the key back.
        Frames(31);
        key.OnBtnClick();
        Assert.Equal(1, PlayerPrefs.GetInt("bgmKey"));
    }

    [Fact]
    public void LoadSceneSwitchesAfterHalfASecondOnlyOnce()
    {
        int builds = 0;
        SceneManager.builders["Next"] = () => builds++;
        var load = new GameObject().AddComponent<LoadScene>();
        load.LoadSceneByName("Next");
        // A second call while a switch is pending starts no second load; "Next" is built once even
        // 60 frames later.
        load.LoadSceneByName("Next");
        Frames(29);
        Assert.Equal(0, builds);
        // The switch takes effect between frames 29 and 31, that is, at half a second.
        Frames(2);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
        Frames(60);
        Assert.Equal(1, builds);
    }
}
