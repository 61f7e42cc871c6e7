using System;
using System.IO;
using Framework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the real Driver and its modules on the stand-in, as the player does, in a fresh work
/// folder per boot, with the Lua folder and extra bundles a test names.
/// </summary>
public static class TestScene
{
    public static string DataDir
    {
        get { return Path.Combine(Boot.RepoRoot, "tests", "Data"); }
    }

    public static string NewWorkDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static Driver Start(string luaDir = null, Action<Driver.DriverConfig> configure = null, string bundlesDir = null, Action beforeScene = null)
    {
        Boot.Setup(NewWorkDir(), luaDir ?? Path.Combine(Boot.AssetsDir, "Lua"), bundlesDir);
        if (beforeScene != null)
        {
            beforeScene();
        }
        var driver = Boot.CreateScene(configure);
        Assert.True(EngineLoop.RunUntil(() => Boot.Installed, 600), "modules not installed");
        return driver;
    }

    /// <summary>Runs frames until done, at most for the given seconds of real time.</summary>
    public static bool RunUntil(Func<bool> done, float seconds = 30)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!done() && DateTime.UtcNow < end)
        {
            EngineLoop.RunFrame();
            System.Threading.Thread.Sleep(1);
        }
        return done();
    }
}
