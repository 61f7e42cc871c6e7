// Stand-in for Unity's asset bundles (a zip whose entries are the asset files), their manifest, Hash128 and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed partial class AssetBundle : Object
    {
        private readonly List<KeyValuePair<string, byte[]>> m_entries = new List<KeyValuePair<string, byte[]>>();
        private readonly Dictionary<string, Object[]> m_loaded = new Dictionary<string, Object[]>();
        private readonly Dictionary<string, Texture2D> m_atlases = new Dictionary<string, Texture2D>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (var e in zip.Entries)
                    {
                        var ms = new MemoryStream();
                        using (var s = e.Open())
                            s.CopyTo(ms);
                        bundle.m_entries.Add(new KeyValuePair<string, byte[]>(e.FullName, ms.ToArray()));
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            return bundle;
        }

        private Object[] Assets(string entry, byte[] data)
        {
            Object[] assets;
            if (!m_loaded.TryGetValue(entry, out assets))
                m_loaded[entry] = assets = AssetFiles.Create(entry, data, m_atlases);
            return assets;
        }

        private IEnumerable<Object> Find(string name, Type type)
        {
            foreach (var e in m_entries)
            {
                if (name != null && !string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase) && !string.Equals(Path.GetFileNameWithoutExtension(e.Key), name, StringComparison.OrdinalIgnoreCase))
                    continue;
                var assets = Assets(e.Key, e.Value);
                for (int i = 0; i < assets.Length; i++)
                {
                    if (type == null ? i == 0 : type.IsInstanceOfType(assets[i]))
                        yield return assets[i];
                }
            }
        }

        /// <summary>By entry name ("main.prefab") or by asset name ("main"), case-insensitive.</summary>
        public Object LoadAsset(string name)
        {
            foreach (var a in Find(name, null))
                return a;
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (var a in Find(name, typeof(T)))
                return (T)a;
            return null;
        }

        public Object[] LoadAllAssets()
        {
            return new List<Object>(Find(null, typeof(Object))).ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return new List<Object>(Find(null, typeof(T))).ConvertAll(a => (T)a).ToArray();
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            // The assets are loaded at once on this call and the request is already done when
            // returned, whereas Unity loads them in the background and completes the request in a
            // later frame.
            LoadAllAssets();
            return new AssetBundleRequest { isDone = true, progress = 1 };
        }

        public string[] GetAllAssetNames()
        {
            // These are the bare entry names, lowercased; Unity returns the full lowercased
            // project paths of the assets.
            return m_entries.ConvertAll(e => e.Key.ToLowerInvariant()).ToArray();
        }

        public Object mainAsset
        {
            get { return m_entries.Count > 0 ? LoadAsset(m_entries[0].Key) : null; }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var assets in m_loaded.Values)
                {
                    foreach (var a in assets)
                        DestroyImmediate(a);
                }
            }
            m_loaded.Clear();
            m_destroyed = true;
        }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
    }

    public partial struct Hash128
    {
        private readonly string m_hex;

        internal Hash128(string hex)
        {
            m_hex = hex;
        }

        public override string ToString()
        {
            return m_hex ?? "00000000000000000000000000000000";
        }
    }

    /// <summary>The manifest bundle's "AssetBundleManifest" entry: one line per bundle, "name\thash\tdep1,dep2" (direct dependencies).</summary>
    public sealed partial class AssetBundleManifest : Object
    {
        private readonly List<string> m_names = new List<string>();
        private readonly Dictionary<string, KeyValuePair<string, string[]>> m_bundles = new Dictionary<string, KeyValuePair<string, string[]>>();

        internal static AssetBundleManifest Parse(string text)
        {
            var m = new AssetBundleManifest();
            foreach (var line in text.Split('\n'))
            {
                var f = line.TrimEnd('\r').Split('\t');
                if (f.Length < 3)
                    continue;
                m.m_names.Add(f[0]);
                m.m_bundles[f[0]] = new KeyValuePair<string, string[]>(f[1], f[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return m;
        }

        public string[] GetAllAssetBundles()
        {
            return m_names.ToArray();
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            var todo = new Stack<string>();
            todo.Push(assetBundleName);
            while (todo.Count > 0)
            {
                KeyValuePair<string, string[]> b;
                if (!m_bundles.TryGetValue(todo.Pop(), out b))
                    continue;
                foreach (var d in b.Value)
                {
                    if (d != assetBundleName && !result.Contains(d))
                    {
                        result.Add(d);
                        todo.Push(d);
                    }
                }
            }
            return result.ToArray();
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            KeyValuePair<string, string[]> b;
            return m_bundles.TryGetValue(assetBundleName, out b) ? new Hash128(b.Key) : new Hash128();
        }
    }

    public partial class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> m_files = new List<Tuple<string, byte[], string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
        }

        /// <summary>Url-encoded fields, or multipart when binary data was added (as Unity sends them).</summary>
        internal HttpContent Content()
        {
            if (m_files.Count == 0)
                return new FormUrlEncodedContent(m_fields);
            var multi = new MultipartFormDataContent();
            foreach (var f in m_fields)
                multi.Add(new StringContent(f.Value), f.Key);
            foreach (var f in m_files)
            {
                var part = new ByteArrayContent(f.Item2);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4 ?? "application/octet-stream");
                multi.Add(part, f.Item1, f.Item3 ?? "file.dat");
            }
            return multi;
        }
    }

    /// <summary>File paths and file:// URLs are read at once; http(s):// goes out with HttpClient in the background.</summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_http = new HttpClient();
        private volatile bool m_done;
        private readonly int m_frame = Time.frameCount;
        private byte[] m_bytes = new byte[0];
        private AssetBundle m_bundle;

        public WWW(string url) : this(url, (WWWForm)null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var request = form == null ? s_http.GetAsync(url) : s_http.PostAsync(url, form.Content());
                request.ContinueWith(t =>
                {
                    try
                    {
                        var response = t.Result;
                        m_bytes = response.Content.ReadAsByteArrayAsync().Result;
                        if (!response.IsSuccessStatusCode)
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                    catch (Exception e)
                    {
                        error = (e.InnerException ?? e).Message;
                    }
                    m_done = true;
                });
                return;
            }
            var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            if (!File.Exists(path))
                path = Uri.UnescapeDataString(path);
            try
            {
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = "Couldn't open file " + path + ": " + e.Message;
            }
            m_done = true;
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            // The hash is ignored and nothing is cached, so every call downloads or reads again;
            // Unity keeps the bundle in its cache under that hash and reuses it.
            return new WWW(url);
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>As in Unity, a download is seen done at the earliest in the frame after it began.</summary>
        public bool isDone
        {
            get { return m_done && Time.frameCount > m_frame; }
        }

        public string error { get; private set; }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_bytes); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if ((object)m_bundle == null && m_done && error == null)
                    m_bundle = AssetBundle.LoadFromMemory(m_bytes);
                return m_bundle;
            }
        }

        public Texture2D texture
        {
            get { return AssetFiles.ImageTexture(m_bytes); }
        }

        /// <summary>
        /// Nothing is released and a running HTTP request goes on to completion, unlike Unity,
        /// where disposing aborts the download.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
