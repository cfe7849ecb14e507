using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the engine's reset with the saved PlayerPrefs deleted, builds the scene
/// the program builds, and drives it with the program's own commands.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Program.Start();
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    /// <summary>What was written since the last call.</summary>
    protected string Output()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static GameObject Object(string name) => Engine.Objects.First(o => o.name == name);
    protected static T Get<T>(string name) => Object(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static bool Active(string name) => Object(name).activeInHierarchy;
    protected static int Gems => GameDataManager.Instance.Diamonds;
    protected static int Coins => GameDataManager.Instance.GetWorldSavedData().Coins;
}
