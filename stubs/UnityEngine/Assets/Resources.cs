// Stand-in for UnityEngine.Resources, reading asset files from a folder the host sets; also how files become assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static string s_root;
        private static readonly Dictionary<string, Object[]> s_cache = new Dictionary<string, Object[]>();

        /// <summary>Host interface: the folder Resources.Load reads (Unity's Assets/Resources).</summary>
        public static void SetRoot(string dir)
        {
            s_root = dir;
            ResetCache();
        }

        /// <summary>path is relative to the root, without extension: "version" finds "version" or "version.txt", "Console" finds "Console.prefab".</summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(s_root ?? Path.Combine(Application.dataPath, "Resources"), Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
                return null;
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
                    continue;
                Object[] assets;
                if (!s_cache.TryGetValue(file, out assets))
                    s_cache[file] = assets = AssetFiles.Create(Path.GetFileName(file), File.ReadAllBytes(file), new Dictionary<string, Texture2D>());
                foreach (var a in assets)
                {
                    if (a is T)
                        return (T)a;
                }
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var p in new List<KeyValuePair<string, Object[]>>(s_cache))
            {
                if (Array.IndexOf(p.Value, assetToUnload) >= 0)
                    s_cache.Remove(p.Key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        internal static void ResetCache()
        {
            s_cache.Clear();
        }
    }

    /// <summary>
    /// Turns one asset file into its assets, main asset first: .prefab a GameObject template, .png/.jpg a Texture2D plus
    /// a Sprite of the whole image, .sprite ("texName texWidth texHeight x y w h") a Sprite in an atlas texture shared
    /// by name, .mat a Material (first line: shader name), .anim an AnimationClip (text: length in seconds),
    /// .controller a RuntimeAnimatorController (lines: state name and clip length), .ttf/.otf a Font, "AssetBundleManifest" the manifest, anything else a TextAsset.
    /// </summary>
    internal static partial class AssetFiles
    {
        internal static Object[] Create(string fileName, byte[] data, Dictionary<string, Texture2D> atlases)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            var text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
            Object[] result;
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".prefab":
                    result = new Object[] { PrefabLoader.Load(name, text) };
                    break;
                case ".png":
                case ".jpg":
                    var tex = ImageTexture(data);
                    result = new Object[] { tex, Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) };
                    break;
                case ".sprite":
                    var f = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    Func<int, int> n = i => int.Parse(f[i], CultureInfo.InvariantCulture);
                    Texture2D atlas;
                    if (!atlases.TryGetValue(f[0], out atlas))
                        atlases[f[0]] = atlas = new Texture2D(n(1), n(2)) { name = f[0] };
                    result = new Object[] { Sprite.Create(atlas, new Rect(n(3), n(4), n(5), n(6)), new Vector2(0.5f, 0.5f)) };
                    break;
                case ".mat":
                    result = new Object[] { new Material(Shader.Find(text.Split('\n')[0].Trim())) };
                    break;
                case ".anim":
                    result = new Object[] { new AnimationClip { length = float.Parse(text.Trim(), CultureInfo.InvariantCulture) } };
                    break;
                case ".controller":
                    var controller = new RuntimeAnimatorController();
                    foreach (var line in text.Split('\n'))
                    {
                        var state = line.Trim().Split(' ');
                        if (state.Length == 2)
                            controller.m_states[state[0]] = new AnimationClip { name = state[0], length = float.Parse(state[1], CultureInfo.InvariantCulture) };
                    }
                    result = new Object[] { controller };
                    break;
                case ".ttf":
                case ".otf":
                    result = new Object[] { new Font() };
                    break;
                default:
                    result = new Object[] { name == "AssetBundleManifest" ? (Object)AssetBundleManifest.Parse(text) : new TextAsset(data) };
                    break;
            }
            foreach (var o in result)
                o.name = name;
            return result;
        }

        /// <summary>A blank texture with the image's size (read from a PNG header; 8x8 otherwise, like Unity's "?" image).</summary>
        internal static Texture2D ImageTexture(byte[] data)
        {
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
            return new Texture2D(8, 8);
        }

        private static int BigEndian(byte[] d, int i)
        {
            return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
        }
    }
}
