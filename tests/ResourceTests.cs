/*
 * Exercises the resource module against prebuilt bundles under the test data directory. Each test
 * boots a fresh scene, loads or preloads paths, and steps engine frames until the holders finish.
 * It then reads the module's ToString dump to see which holders are still registered, with their
 * reference counts. Releases take effect only once frames run, so every release is followed by
 * RunFrames before the dump is checked.
 */
using System.IO;
using Framework;
using UnityEngine;
using Xunit;

public class ResourceTests
{
    private static string Bundles
    {
        get { return Path.Combine(TestScene.DataDir, "Framework", "Bundles"); }
    }

    /// <summary>
    /// Boots with the test bundles as the bundle root and returns the module the driver registered,
    /// so each test starts from an empty holder table.
    /// </summary>
    private static ResourceModule Start()
    {
        TestScene.Start(bundlesDir: Bundles);
        return Driver.Query<ResourceModule>();
    }

    [Fact]
    public void LoadsDependenciesFirstCountsReferencesAndUnloadsAtZero()
    {
        var module = Start();
        var holder = module.LoadResourceHolder("prefab/box");
        Assert.True(TestScene.RunUntil(() => holder.IsDone));
        Assert.Equal("box", holder.As<GameObject>().name);
        // The prefab's first dependency is the icons atlas. It is already done when the prefab is,
        // and the prefab holds it once.
        var atlas = holder.Dependencies[0];
        Assert.True(atlas.IsDone);
        Assert.Equal(1, atlas.RefCount);

        // A second load of the same path with other casing hands back the same holder through the
        // callback. Its count goes from 1 to 2.
        ResourceHolder again = null;
        module.LoadResourceHolder("Prefab/Box", false, h => again = h);
        Assert.Same(holder, again);
        Assert.Equal(2, holder.RefCount);

        // Two releases take the count from 2 to 1, then from 1 to 0. At zero the prefab and the
        // atlas it held both leave the table, and the atlas ends in the Destroyed state.
        holder.Release();
        EngineLoop.RunFrames(2);
        Assert.Contains("prefab/box[DONE:True][REF:1]", module.ToString());
        holder.Release();
        EngineLoop.RunFrames(2);
        Assert.DoesNotContain("prefab/box", module.ToString());
        Assert.DoesNotContain("atlas/icons", module.ToString());
        Assert.Equal(ResourceHolder.LoadState.Destroyed, atlas._loadState);
    }

    [Fact]
    public void AnAtlasBundleBecomesAnAtlasOfItsSprites()
    {
        var module = Start();
        var holder = module.LoadResourceHolder("atlas/icons", false);
        Assert.True(TestScene.RunUntil(() => holder.IsDone));
        var atlas = holder.As<Atlas>();
        Assert.Equal("heart", atlas.Get("heart").name);
        Assert.Same(atlas.Get("star").texture, atlas.texture);
        Assert.Same(atlas.texture, atlas._material.mainTexture);
        Assert.Null(atlas.Get("moon"));
    }

    [Fact]
    public void AnUnknownPathGivesADoneHolderWithoutAsset()
    {
        var module = Start();
        var holder = module.LoadResourceHolder("text/missing");
        // No frames are run, yet the holder is already done, with a null asset.
        Assert.True(holder.IsDone);
        Assert.Null(holder.Asset);
    }

    [Fact]
    public void PreloadKeepsAResourceUntilUnPreloadedOrItsTimeIsOver()
    {
        var module = Start();
        bool preloaded = false;
        // Preloading holds a reference of its own (REF:1), which UnPreloadResources gives back.
        // PreloadResourceForTime instead drops the holder once 0.2 seconds are over, which the
        // second RunUntil waits for.
        module.PreloadResources("text/hello", true, () => preloaded = true);
        Assert.True(TestScene.RunUntil(() => preloaded));
        Assert.Contains("text/hello[DONE:True][REF:1]", module.ToString());
        module.UnPreloadResources("text/hello");
        EngineLoop.RunFrames(2);
        Assert.DoesNotContain("text/hello", module.ToString());

        module.PreloadResourceForTime("text/hello", false, 0.2f);
        Assert.True(TestScene.RunUntil(() => module.ToString().Contains("text/hello[DONE:True]")));
        Assert.True(TestScene.RunUntil(() => !module.ToString().Contains("text/hello")));
    }

    [Fact]
    public void ConfiguredPreloadsAreLoadedBeforeInstallEnds()
    {
        // The path is configured twice but ends with one reference, and it is loaded by the time
        // Start returns.
        TestScene.Start(configure: c => c._preloadResources = new[] { "text/hello", "text/hello" }, bundlesDir: Bundles);
        Assert.Contains("text/hello[DONE:True][REF:1]", Driver.Query<ResourceModule>().ToString());
    }

    [Fact]
    public void ACachedListLackingABundleFallsBackToThePackagedList()
    {
        TestScene.Start(bundlesDir: Bundles, beforeScene: () =>
        {
            // A cached list that names a bundle the cache lacks.
            Directory.CreateDirectory(Setting.CacheBundleRoot);
            var extra = Path.Combine(TestScene.NewWorkDir(), "Bundles");
            // Builds a real bundle manifest whose only entry is text/patched and copies it over
            // the cached list path. The cache directory then exists but holds no such bundle, so
            // startup deletes the list, reports the failed check and keeps a manifest with the
            // hello bundles.
            UnityEditor.BuildPipeline.BuildAssetBundles(extra, new[] { new UnityEditor.AssetBundleBuild { assetBundleName = "text/patched", assetNames = new[] { Path.Combine(Bundles, "text", "hello", "hello.txt") } } });
            File.Copy(Path.Combine(extra, "Bundles"), Setting.CacheListFilePath);
        });
        Assert.False(File.Exists(Setting.CacheListFilePath));
        Assert.Equal(Driver.LuaStateStartParam.CheckResFail.ToString(), Driver.Instance.Arg);
        var patch = Driver.Query<PatchModule>();
        Assert.Contains(patch.Manifest.GetAllAssetBundles(), b => b.StartsWith("text/hello__"));
    }
}
