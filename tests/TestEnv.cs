using System;
using System.IO;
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
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
