using System.IO;
using UnityEngine;

public static class MyFileUtil
{
    /// <summary>Folder for logs and other files the game may lose; ends with '/'.</summary>
    public static string CacheDir
    {
        get { return Application.temporaryCachePath + "/"; }
    }

    /// <summary>Folder for files a player may read off the device; ends with '/'.</summary>
    public static string SDCardDir
    {
        get { return Application.persistentDataPath + "/"; }
    }

    public static void CreateDir(string dir)
    {
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }
}
