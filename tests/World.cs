using System;
using System.IO;
using System.Linq;
using System.Reflection;
using QuestSystem;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for one test: the scripts' static state as at start, a temporary working folder
/// and persistentData, the scenes the start builds, and the console's output captured.
/// </summary>
public sealed class World : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly string previousFolder = Directory.GetCurrentDirectory();
    readonly TextWriter previousOut = Console.Out;
    readonly StringWriter output = new StringWriter();

    public World(QuestManager.QuestOrigin origin = QuestManager.QuestOrigin.Ink, bool load = true)
    {
        PlayMode.Reset();
        ResetStatics();
        Directory.CreateDirectory(Path.Combine(folder, "persistentData"));
        Directory.SetCurrentDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(folder, "persistentData"));
        Console.SetOut(output);
        Scenes.Register(origin);
        if (load)
        {
            PlayMode.Start();
        }
    }

    /// <summary>The working folder, where the quest search writes its files.</summary>
    public string Folder => folder;

    /// <summary>Everything printed so far.</summary>
    public string Output => output.ToString();

    /// <summary>Types console lines, as a player would; returns what they printed.</summary>
    public string Type(params string[] lines)
    {
        return Said(() => Array.ForEach(lines, line => PlayMode.Apply(line)));
    }

    /// <summary>Runs a call as the scripts' callers make it; returns what it printed.</summary>
    public string Said(Action action)
    {
        int start = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(start);
    }

    /// <summary>OL walks to Hugo and presses the Interact key; returns what that printed.</summary>
    public string TalkToHugo()
    {
        return Type("hold RightArrow", "wait 40", "release RightArrow", "press E 3");
    }

    /// <summary>Clicks the DialogBox for each of <paramref name="count"/> lines, a frame apart.</summary>
    public string PassLines(int count)
    {
        return Type(Enumerable.Repeat(new[] { "click DialogBox", "wait 1" }, count).SelectMany(l => l).ToArray());
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>A private field of an object, read as the Inspector's debug view shows it.</summary>
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(target);
    }

    /// <summary>The scripts' static fields as they were before any test ran.</summary>
    static readonly (FieldInfo field, object value)[] initialStatics = new[] { typeof(Actor).Assembly, typeof(Scenes).Assembly }
        .SelectMany(assembly => assembly.GetTypes())
        .Where(type => !type.IsGenericTypeDefinition)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .Select(field => (field, Copy(field.GetValue(null))))
        .ToArray();

    static void ResetStatics()
    {
        foreach ((FieldInfo field, object value) in initialStatics)
        {
            field.SetValue(null, Copy(value));
        }
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            return array.Clone();
        }
        if (value is System.Collections.IDictionary)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }

    public void Dispose()
    {
        Console.SetOut(previousOut);
        Directory.SetCurrentDirectory(previousFolder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
        PlayMode.Reset();
        try
        {
            Directory.Delete(folder, true);
        }
        catch (IOException)
        {
        }
    }
}
