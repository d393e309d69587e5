using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine stand-in afresh, with its own save folder and a fixed seed.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir;
    protected readonly List<string> output = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Engine.Output = output.Add;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Engine.Reset();
        Engine.Output = Console.WriteLine;
        Directory.Delete(dataDir, true);
    }
}
