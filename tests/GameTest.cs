using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Zaldetro.Api;
using Zaldetro.Platform;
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
        // As in a new process: the services and the SDK wrappers start again.
        ServiceManager.isInitialized = false;
        foreach (Type service in typeof(ServiceManager).Assembly.GetTypes())
        {
            service.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        }
        typeof(ZaldetroSDK).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(ZaldetroForAndroid).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(ZaldetroAnalyticsForAndroid).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        ZaldetroAdvertDelegate.OnDestroy();
        dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Engine.Output = output.Add;
        UnityEngine.Random.InitState(1);
    }

    // Starts the example host and plays until the stage scene has loaded.
    protected void Launch()
    {
        Host.Start();
        Engine.Run(2f);
    }

    // As a later run with the save at the stage: saved, then the game starts again.
    protected void LaunchAt(int stage)
    {
        Launch();
        lorveVel.LocalFile.Instance.UpdateSceneStage(stage);
        lorveVel.LocalFile.Instance.UpdateRankStage(stage);
        Engine.Reset();
        Launch();
    }

    protected void Play(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    protected bool Printed(string start)
    {
        return output.Exists(line => line.StartsWith(start));
    }

    protected static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go ? go.GetComponent<T>() : null;
    }

    public void Dispose()
    {
        Engine.Reset();
        Engine.Output = Console.WriteLine;
        Directory.Delete(dataDir, true);
    }
}
