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

    /// <summary>The first object of that name, or of that path's end ("MissionsUI/rewardImage").</summary>
    protected static GameObject Object(string path) => Engine.Objects.First(o => ("/" + Path(o)).EndsWith("/" + path));
    static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
    protected static T Get<T>(string name) => Object(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static bool Active(string name) => Object(name).activeInHierarchy;
    protected static int Gems => GameDataManager.Instance.Diamonds;
    protected static int Coins => GameDataManager.Instance.GetWorldSavedData().Coins;
    protected static string SpriteOf(string name) => Get<Image>(name).sprite?.name;
    protected static bool Showing(MenuScreenId id) => MenuController.instance.IsScreenShowingById(id);
    protected static BatchController.Batch Batch => BatchController.instance.CurrentBatch;

    /// <summary>Takes every penguin of the arrived batch, so the scooter leaves.</summary>
    protected void EmptyBatch()
    {
        while (!Batch.IsEmpty()) Run("tap BatchController TakePenguinFromBatch");
    }

    protected static int ActiveParticles(string pool) => Engine.Objects.Count(o => o.name == pool && o.activeInHierarchy);
    /// <summary>Instances the pool has made, its prefab left out.</summary>
    protected static int Spawned(string pool) => Engine.Objects.Count(o => o.name == pool) - 1;
}
