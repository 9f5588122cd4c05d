using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with an empty world, its own saved-data folder and its own printed
/// output, as one run of the game.</summary>
public abstract class World : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter printed = new StringWriter();

    protected World()
    {
        Engine.Reset();
        foreach (var (type, field) in new[] { (typeof(AudioManager), "isHaveAudio"), (typeof(AudioManager), "instance"),
            (typeof(AdManager), "instance"), (typeof(AdControl), "instance") })
        {
            FieldInfo f = type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(null, f.FieldType == typeof(bool) ? false : null);
        }
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Console.SetOut(printed);
    }

    /// <summary>What the game printed since the last call.</summary>
    protected string Printed()
    {
        string text = printed.ToString();
        printed.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>Starts the game through the host and waits in Main.</summary>
    protected static void StartInMain()
    {
        Player.Start();
        Player.Wait(4);
    }

    /// <summary>Sets a field as a scene sets a script's serialized field.</summary>
    protected static T Set<T>(T target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
