/*
 * Checks the scripts for audio, saved settings, camera capture, texture files and particles, each
 * on objects built directly instead of through a scene. AudioManager is checked for background
 * music, short clips gated by a PlayerPrefs key and long clips tracked by index. The other tests
 * cover PlayerPrefs surviving Engine.Reset, PrintScreen capturing and saving a PNG, and the
 * reverse particle script running time down to zero.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Audio playback and the scripts on saved settings, the camera, textures and particles.</summary>
public class MediaTests : World
{
    [Fact]
    public void AudioManagerPlaysTheClipsOfItsFolderByTheirKeys()
    {
        AudioManager audio = null;
        Engine.Build(() =>
        {
            var go = new GameObject("audio");
            go.AddComponent<AudioSource>();
            audio = go.AddComponent<AudioManager>();
        });
        AudioSource bgm = audio.GetComponent<AudioSource>();
        // Background music plays on the object's own AudioSource and loops.
        audio.PlayBGM("bgm");
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal("bgm", bgm.clip.name);
        audio.PlayShortClip("water");
        Assert.Contains("[audio] water", Printed());
        PlayerPrefs.SetInt("shortClipKey", 0);
        audio.PlayShortClip("water");
        // With "shortClipKey" set to 0, short clips are silent and print nothing.
        Assert.DoesNotContain("water", Printed());

        // Long clips return a slot index, 0 then 1. Playing "linefire" again while it loops gives
        // -1, as does a name with no clip, which also prints an error.
        Assert.Equal(0, audio.PlayLongClip("linefire", true));
        Assert.Equal(-1, audio.PlayLongClip("linefire", true));
        Assert.Equal(1, audio.PlayLongClip("boom", false));
        Assert.Equal(-1, audio.PlayLongClip("missing", false));
        Assert.Contains("PlayLongClipError:not find clip:missing", Printed());
        audio.PauseAllLongClip();
        audio.StopLongClip("boom");
        audio.StopAllLongClip();
        audio.soundOn = false;
        // Turning sound off and on again leaves the music playing; after the stops above, no
        // long-clip source plays.
        audio.soundOn = true;
        Assert.True(bgm.isPlaying);
        Assert.All(audio.GetComponentsInChildren<AudioSource>(), s => Assert.Equal(s == bgm, s.isPlaying));
    }

    [Fact]
    public void SavedSettingsAreReadBackAfterARestart()
    {
        new GameObject().AddComponent<ChooseBookType>().SetBookType(4);
        // Only the first book type is followed by Save. ChooseGameMode gets an empty builder so
        // that loading it needs no real scene.
        PlayerPrefs.Save();
        new GameObject().AddComponent<ChooseBookType>().SetBookType(0);
        Engine.Reset();
        SceneManager.builders["ChooseGameMode"] = () => { };
        new GameObject().AddComponent<BackBtnControl>().BackScene();
        Frames(1);
        Assert.Equal("ChooseGameMode", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SnapshotIsCapturedAtItsSizeAndSavedAsAPng()
    {
        var camera = new GameObject("camera").AddComponent<Camera>();
        camera.backgroundColor = Color.white;
        var printScreen = new GameObject("shot").AddComponent<PrintScreen>();
        Texture2D shot = printScreen.CaptureCamera(camera, new Rect(0, 0, 960, 540));
        Assert.Equal((960, 540), (shot.width, shot.height));
        Assert.Equal(Color.white, shot.GetPixel(959, 539));
        // The capture gives the camera's target texture back, leaving none set.
        Assert.Null(camera.targetTexture);

        Directory.CreateDirectory(Application.persistentDataPath + "/Screenshot");
        printScreen.SaveTexture2D(shot, "frog_1");
        var read = new Texture2D(2, 2);
        Assert.True(read.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/Screenshot/frog_1.png")));
        Assert.Equal((960, 540), (read.width, read.height));
        // Loading bytes that are not an image fails instead of throwing.
        Assert.False(read.LoadImage(new byte[] { 1, 2, 3 }));
    }

    [Fact]
    public void ReverseSimulationRunsItsSystemsBackToZeroThenClearsThem()
    {
        ParticleSystem root = null;
        ParticleSystem child = null;
        Engine.Build(() =>
        {
            var go = new GameObject("sparkle");
            root = go.AddComponent<ParticleSystem>();
            var childObject = new GameObject("child");
            childObject.transform.SetParent(go.transform);
            child = childObject.AddComponent<ParticleSystem>();
            go.AddComponent<ParticleSystemReverseSimulationSuperSimple>();
        });
        // Both systems, the child included, start at time 2 when the script starts.
        Assert.Equal((2f, 2f), (root.time, child.time));
        Frames(60);
        // After 60 frames both are at 1, so time runs backwards at one second per 60 frames.
        Assert.Equal(1f, root.time, 3);
        Assert.Equal(1f, child.time, 3);
        Assert.True(root.isPlaying);
        Frames(61);
        // Past zero, both systems are stopped and cleared at time 0.
        Assert.Equal((0f, false, 0f, false), (root.time, root.isPlaying, child.time, child.isPlaying));
    }
}
