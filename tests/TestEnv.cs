using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Reflection;
using NorroVik.Options;
using UnityEngine.SceneManagement;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Gives each test its own data folder and a fresh engine.</summary>
public abstract class TestEnv : IDisposable
{
    protected readonly string DataDir;

    protected TestEnv()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("PROGRAM_DATA", DataDir);
        Engine.Reset();
        UnityEngine.Random.InitState(1);   // the same draws whatever ran before
        // each test starts as a new program: ValtetoPrefs' tables pending from another test are forgotten
        foreach (var field in new[] { "cachedJson", "unsaved" })
            ((IDictionary)typeof(ValtetoPrefs).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        ValtetoPrefs.path = DataDir;
    }

    /// <summary>Leaves out the roaming NPCs that the core and item jobs do not use (Mr Beast's challenge, 1st Prize's hugs and
    /// Playtime's shots stop or hurt the player); the world and battle tests have them.</summary>
    protected static void PutAwayRoamers()
    {
        foreach (var npc in UnityEngine.Object.FindObjectsOfType<NPCBase>())
            if (npc is MrBeastScript || npc is FirstPrizeScript || npc is PlaytimeScript) npc.gameObject.SetActive(false);
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}

/// <summary>A test that plays the scenes with typed commands and reads what the console shows.</summary>
public abstract class SceneTest : TestEnv
{
    protected readonly Commands c = new Commands();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected GameControllerScript gc;
    protected PlayerScript ps;

    protected SceneTest()
    {
        Scenes.RegisterAll();
        Console.SetOut(output);
    }

    public override void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
    }

    protected string Output => output.ToString();
    protected int Count(string line) => Output.Split('\n').Count(l => l.Trim() == line);
    protected static PlayerData Data => SaveLoadSystem.Instance.Data;

    /// <summary>School in a mode, run until its scripts have started.</summary>
    protected void LoadSchool(string mode)
    {
        PlayerPrefs.SetString("CurrentMode", mode);
        SceneManager.LoadScene("School");
        c.Play("wait 0.1");
        gc = UnityEngine.Object.FindObjectOfType<GameControllerScript>();
        ps = gc.player;
    }
}
