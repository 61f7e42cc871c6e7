using System;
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
        Assert.Equal("1.0", Driver.PackageVersion);
        Assert.Equal("0", Driver.BuildVersion);
    }
}
