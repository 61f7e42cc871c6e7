/*
 * The driver tests boot the framework driver through TestScene and check the module lifecycle.
 * They cover installation at start, a reboot of every module or of just one, and uninstall. They
 * also check debug overlays switched on and off from the config, and scene loading whose progress
 * callback runs to done, both in and out of local bundle mode. Modules are looked up through the
 * static Driver.Query each time they are needed, because during a reboot a module can be absent or
 * replaced.
 */
using System;
using System.IO;
using Framework;
using UnityEngine;
using Xunit;

public class DriverTests
{
    [Fact]
    public void BootInstallsEveryModuleAndReadsTheVersion()
    {
        var driver = TestScene.Start();
        var resources = Driver.Query<ResourceModule>();
        Assert.NotNull(resources);
        Assert.True(resources.Running);
        Assert.Same(driver, resources.Driver);
        Assert.NotNull(Driver.Query<SceneModule>());
        // The versions come from the test data the boot reads, not from the driver's code.
        Assert.Equal("1.0", Driver.PackageVersion);
        Assert.Equal("0", Driver.BuildVersion);
    }

    [Fact]
    public void PlatformFollowsThePlayersPlatform()
    {
        // With UNITY_PLATFORM unset the platform is Default. The variable is read again on each
        // call, so setting it changes the next answer; finally clears it so that other tests see
        // it unset.
        Assert.Equal("Default", Driver.Platform);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        try
        {
            Assert.Equal("Android", Driver.Platform);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        }
    }

    [Fact]
    public void RebootTakesTheModulesDownAndUpAndUnInstallTakesThemDown()
    {
        var driver = TestScene.Start();
        var before = Driver.Query<ScriptModule>().State;
        int started = 0;
        // Counts log lines exactly equal to "main: Lua started", one for each time the Lua main
        // ran.
        Application.LogCallback onLog = (condition, stack, type) => started += condition == "main: Lua started" ? 1 : 0;
        Application.logMessageReceived += onLog;
        driver.Reboot("again");
        // The null check matters because the module can be missing mid-reboot. A changed State
        // together with IsInstallingDone marks a finished reinstall.
        Assert.True(TestScene.RunUntil(() => Driver.Query<ScriptModule>() != null && Driver.Query<ScriptModule>().State != before && Driver.Query<ScriptModule>().IsInstallingDone()));
        Assert.Equal("again", driver.Arg);
        // One module rebooted alone: its Installed (running main) waits until its Lua bundle is in.
        Assert.True(TestScene.RunUntil(() => started == 1, 5));
        driver.Reboot("one", Driver.Query<ScriptModule>());
        Assert.True(TestScene.RunUntil(() => started == 2, 5));
        Application.logMessageReceived -= onLog;
        // The Lua code bundle must still be loaded after the single-module reboot.
        Assert.NotNull(Driver.Query<ResourceModule>().LoadResourceHolder(Setting.LuaCodeName));

        // After uninstall, Query finds nothing and the driver's module list is empty.
        driver.UnInstallAllModules();
        Assert.Null(Driver.Query<ResourceModule>());
        Assert.Empty(driver.Modules);
    }

    [Fact]
    public void DebugOverlaysFollowTheConfig()
    {
        var driver = TestScene.Start();
        Assert.True(driver.GetComponent<DebugFPSUI>().enabled);
        Assert.True(driver.GetComponent<DebugMemoryUI>().enabled);
        Assert.True(driver.transform.Find("__Console__").gameObject.activeSelf);

        driver.Config._showFPS = false;
        driver.Config._showMemory = false;
        driver.Config._showDebugConsole = false;
        // The config flags take effect only when RefreshConfigState is called.
        driver.RefreshConfigState();
        Assert.False(driver.GetComponent<DebugFPSUI>().enabled);
        Assert.False(driver.GetComponent<DebugMemoryUI>().enabled);
        Assert.False(driver.transform.Find("__Console__").gameObject.activeSelf);
    }

    [Fact]
    public void SceneSwitchLoadsTheSceneBundleAndReportsProgressToTheEnd()
    {
        var driver = TestScene.Start(bundlesDir: Path.Combine(TestScene.DataDir, "Framework", "Bundles"));
        bool done = false;
        float last = -1;
        Driver.Query<SceneModule>().LoadScene("arena", (isDone, progress) =>
        {
            // Progress may repeat but never decreases between callbacks, and its last value must
            // be exactly 1.
            Assert.True(progress >= last);
            last = progress;
            done = isDone;
        });
        Assert.True(TestScene.RunUntil(() => done));
        Assert.Equal(1, last);
        // The scene bundle ends loaded, with a single reference held.
        Assert.Contains("scene/arena[DONE:True][REF:1]", Driver.Query<ResourceModule>().ToString());

        // Outside bundle mode the scene itself is still loaded.
        driver.Config._localAssetBundleMode = false;
        done = false;
        bool loading = false;
        Driver.Query<SceneModule>().LoadScene("arena", (isDone, progress) =>
        {
            // Set only if some callback reported progress strictly between 0 and 1, which shows
            // that the load stepped rather than jumping straight to done.
            loading |= progress > 0 && progress < 1;
            done = isDone;
        });
        Assert.True(TestScene.RunUntil(() => done));
        Assert.True(loading);
    }
}
