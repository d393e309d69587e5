using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using lorveVel;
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

    // As with `GAME_TEST=1 dotnet run --project example`: the test panel and its ad toggle on.
    protected void LaunchInTestMode()
    {
        Environment.SetEnvironmentVariable("GAME_TEST", "1");
        try { Launch(); }
        finally { Environment.SetEnvironmentVariable("GAME_TEST", null); }
    }

    // Launches and closes the intro with the first touch.
    protected void StartStage()
    {
        Launch();
        Play("tap TouchToPlay", "wait 1");
    }

    // As a later run: with the save at the stage (and the weapon owned and selected, as after buying
    // it) the game starts again. The saves are read, or written first as a first launch writes them.
    protected void LaunchAt(int stage, string weapon = null)
    {
        LocalFile.Instance.Initialized();
        LocalFile.Instance.UpdateSceneStage(stage);
        LocalFile.Instance.UpdateRankStage(stage);
        if (weapon != null)
        {
            LocalFile.Instance.AddWeapon(weapon);
            LocalFile.Instance.inventorySaveData.selectWeapon = weapon;
            LocalFile.Instance.InventorySaveDataSave();
        }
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

    protected void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++) Engine.Step();
    }

    protected static Actor Actor(string name)
    {
        return GameManager.Instance.actors.Find(a => a.name == name);
    }

    // The save file as the game wrote it.
    protected T Saved<T>(string file)
    {
        return EvnoraFunc.BinaryDeserialize<T>(Path.Combine(dataDir, file));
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
