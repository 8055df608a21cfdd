using System;
using System.Collections;
using System.IO;
using System.Reflection;
using NorroVik.Options;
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
        // each test starts as a new program: ValtetoPrefs' tables pending from another test are forgotten
        foreach (var field in new[] { "cachedJson", "unsaved" })
            ((IDictionary)typeof(ValtetoPrefs).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        ValtetoPrefs.path = DataDir;
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
