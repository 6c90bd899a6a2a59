using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world: no objects, no events, a new empty data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        ActionController.Clear();
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.Android;
        Balance.InitData();
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(DataPath, true);
    }
}
