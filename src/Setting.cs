using UnityEngine;

/// <summary>
/// Paths, layers and keys of the framework, in one place.
/// </summary>
public static class Setting
{
    public const int LAYER_UI = 5;
    public const int LYAER_SCENE = 8;
    public const int LYAER_HIDDEN = 9;

    /// <summary>Logical name of the bundle that holds the encrypted Lua archive.</summary>
    public const string LuaCodeName = "lua/code";

    /// <summary>Name of the manifest bundle, the bundle list.</summary>
    public const string BundleListName = "Bundles";

    public static readonly byte[] KEY = { 0x3A, 0x71, 0xC4, 0x1E, 0x9B, 0x52, 0xE8, 0x06 };
    public static readonly byte[] IV = { 0x5D, 0x24, 0xAF, 0x93, 0x0C, 0x67, 0xB1, 0x48 };

    private static string FileUrl(string path)
    {
        return path.Contains("://") ? path : "file://" + path;
    }

    public static string StreamingBundleRoot
    {
        get { return FileUrl(Application.streamingAssetsPath + "/" + BundleListName + "/"); }
    }

    public static string StreamingListFilePath
    {
        get { return StreamingBundleRoot + BundleListName; }
    }

    public static string CacheBundleRoot
    {
        get { return Application.persistentDataPath + "/" + BundleListName + "/"; }
    }

    public static string CacheListFilePath
    {
        get { return CacheBundleRoot + BundleListName; }
    }

    public static string LocalLuaDirectory
    {
        get { return Application.dataPath + "/Lua/"; }
    }

    public static string LocalLuaAddtiveDirectory
    {
        get { return Application.persistentDataPath + "/Lua/"; }
    }
}
