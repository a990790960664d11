using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh save folder, a reset engine on Android with the host's scenes, and
/// Main loaded and run for a moment. Cmd runs a host command as a user would type it.
/// </summary>
public abstract class HostTest : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
        Engine.Log = text => { };
        Program.RegisterScenes();
        Relaunch();
    }

    /// <summary>
    /// Starts the game afresh on the same save folder, as reopening the app does.
    /// </summary>
    protected void Relaunch()
    {
        Engine.Reset();
        Application.platform = RuntimePlatform.Android;
        SceneManager.LoadScene("Main");
        Engine.Run(1.5f);
    }

    protected string Cmd(string line)
    {
        return Commands.Run(line);
    }

    protected void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    protected GameObject Find(string name)
    {
        return Commands.Find(name);
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(saveDir, true);
    }
}
