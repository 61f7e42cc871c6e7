using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using Framework;
using ICSharpCode.SharpZipLib.Zip;
using UnityEditor;
using UnityEngine;

/// <summary>
/// The Unity player's part and no more: StreamingAssets built from Assets/, the stand-in's paths,
/// the boot scene with the Driver and its modules, and the frame loop.
/// </summary>
public static class Boot
{
    /// <summary>The module components the boot scene carries on the Driver's GameObject.</summary>
    public static Type[] ModuleTypes =
    {
        typeof(ResourceModule),
        typeof(PatchModule),
        typeof(SceneModule),
        typeof(NetModule),
        typeof(ShareSdkModule),
        typeof(ScriptModule),
    };

    /// <summary>Set once the Driver has installed every module of the boot scene.</summary>
    public static bool Installed { get; private set; }

    public static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !(Directory.Exists(Path.Combine(dir.FullName, "Assets")) && Directory.Exists(Path.Combine(dir.FullName, "src"))))
            {
                dir = dir.Parent;
            }
            return dir == null ? Directory.GetCurrentDirectory() : dir.FullName;
        }
    }

    public static string AssetsDir
    {
        get { return Path.Combine(RepoRoot, "Assets"); }
    }

    /// <summary>
    /// Starts the stand-in afresh with its paths under workDir, and builds the bundles of
    /// Assets/Bundles (and of extraBundlesDir, laid out the same way) and the Lua code bundle of
    /// luaDir into StreamingAssets.
    /// </summary>
    public static void Setup(string workDir, string luaDir, string extraBundlesDir = null)
    {
        EngineLoop.Reset();
        var streaming = Path.Combine(workDir, "StreamingAssets");
        if (Directory.Exists(streaming))
        {
            Directory.Delete(streaming, true);
        }
        Application.SetPaths(AssetsDir, streaming, Path.Combine(workDir, "persistent"), Path.Combine(workDir, "cache"));
        Resources.SetRoot(Path.Combine(AssetsDir, "Resources"));

        var builds = new List<AssetBundleBuild>();
        foreach (var bundlesDir in new[] { Path.Combine(AssetsDir, "Bundles"), extraBundlesDir })
        {
            if (bundlesDir == null || !Directory.Exists(bundlesDir))
            {
                continue;
            }
            foreach (var dir in Directory.GetDirectories(bundlesDir, "*", SearchOption.AllDirectories))
            {
                // A ".dependencies" file lists, a line each, the bundles this one depends on.
                var files = Array.FindAll(Directory.GetFiles(dir), f => Path.GetFileName(f) != ".dependencies");
                var dependencies = Path.Combine(dir, ".dependencies");
                if (files.Length > 0)
                {
                    builds.Add(new AssetBundleBuild
                    {
                        assetBundleName = Path.GetRelativePath(bundlesDir, dir).Replace('\\', '/'),
                        assetNames = files,
                        dependencies = File.Exists(dependencies) ? File.ReadAllLines(dependencies) : null,
                    });
                }
            }
        }
        var code = Path.Combine(workDir, "code.bytes");
        File.WriteAllBytes(code, PackLua(luaDir));
        builds.Add(new AssetBundleBuild { assetBundleName = Setting.LuaCodeName, assetNames = new[] { code } });
        BuildPipeline.BuildAssetBundles(Path.Combine(streaming, Setting.BundleListName), builds.ToArray());
    }

    /// <summary>The Lua folder as ScriptModule reads it: a zip of lowercase paths, DES-ECB encrypted.</summary>
    public static byte[] PackLua(string luaDir)
    {
        var zip = new MemoryStream();
        using (var stream = new ZipOutputStream(zip))
        {
            stream.IsStreamOwner = false;
            if (Directory.Exists(luaDir))
            {
                foreach (var file in Directory.GetFiles(luaDir, "*", SearchOption.AllDirectories))
                {
                    var bytes = File.ReadAllBytes(file);
                    var entry = new ZipEntry(Path.GetRelativePath(luaDir, file).Replace('\\', '/').ToLower());
                    entry.Size = bytes.Length;
                    stream.PutNextEntry(entry);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }
        using (var des = DES.Create())
        {
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            var bytes = zip.ToArray();
            return des.CreateEncryptor(Setting.KEY, Setting.IV).TransformFinalBlock(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// The boot scene: the Driver's GameObject with its serialized DriverConfig, the module
    /// components, the portrait loader and the native side's receiver, woken up together as a
    /// loaded scene would be.
    /// </summary>
    public static Driver CreateScene(Action<Driver.DriverConfig> configure = null)
    {
        var go = new GameObject("Driver");
        go.SetActive(false);
        var driver = go.AddComponent<Driver>();
        var config = new Driver.DriverConfig();
        config._preloadResources = new string[0];
        if (configure != null)
        {
            configure(config);
        }
        typeof(Driver).GetField("_config", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(driver, config);
        Framework.Module last = null;
        foreach (var type in ModuleTypes)
        {
            last = (Framework.Module)go.AddComponent(type);
        }
        go.AddComponent<SocialPlatformPortraitLoader>();
        // The object the native side answers (named to it by Lua), kept across scenes with the Driver.
        var receiver = new GameObject("NativeReceiver");
        receiver.transform.SetParent(go.transform);
        receiver.AddComponent<ChannelSDKNative2Local>();
        receiver.AddComponent<RongCloud>();
        receiver.AddComponent<PushNotificationReceiver>();
        Installed = false;
        last.OnInstalledEvent += () =>
        {
            Installed = true;
            Debug.Log("Driver: modules installed");
        };
        go.SetActive(true);
        return driver;
    }

    /// <summary>Runs frames until Application.Quit or the frame limit (0: none), then quits as Unity's player does.</summary>
    public static void Run(int frameLimit)
    {
        if (Application.targetFrameRate <= 0)
        {
            Application.targetFrameRate = 60;
        }
        for (int frame = 0; !EngineLoop.QuitRequested && (frameLimit <= 0 || frame < frameLimit); ++frame)
        {
            EngineLoop.RunFrame();
        }
        Application.Quit();
    }
}
