// Stand-in for UnityEditor.BuildPipeline.BuildAssetBundles: writes the stand-in's bundles (zips of asset files) and their manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace UnityEditor
{
    public partial struct AssetBundleBuild
    {
        public string assetBundleName;

        /// <summary>Files on disk; each becomes an entry named by its file name.</summary>
        public string[] assetNames;

        /// <summary>The stand-in's addition: names of the bundles this one depends on (Unity infers them).</summary>
        public string[] dependencies;
    }

    public static partial class BuildPipeline
    {
        /// <summary>
        /// Writes each bundle to outputPath as "name__hash" (name lowercased, hash = MD5 of its entries), and the manifest
        /// bundle named after the output folder (as Unity does), whose "AssetBundleManifest" asset lists the real names,
        /// hashes and dependencies. Returns that manifest.
        /// </summary>
        public static AssetBundleManifest BuildAssetBundles(string outputPath, AssetBundleBuild[] builds)
        {
            Directory.CreateDirectory(outputPath);
            var realNames = new Dictionary<string, string>();
            var hashes = new Dictionary<string, string>();
            foreach (var b in builds)
            {
                var name = b.assetBundleName.ToLowerInvariant();
                var entries = new List<KeyValuePair<string, byte[]>>();
                using (var md5 = MD5.Create())
                {
                    foreach (var file in b.assetNames)
                    {
                        var entry = new KeyValuePair<string, byte[]>(Path.GetFileName(file), File.ReadAllBytes(file));
                        entries.Add(entry);
                        var head = Encoding.UTF8.GetBytes(entry.Key + "\0" + entry.Value.Length + "\0");
                        md5.TransformBlock(head, 0, head.Length, null, 0);
                        md5.TransformBlock(entry.Value, 0, entry.Value.Length, null, 0);
                    }
                    md5.TransformFinalBlock(new byte[0], 0, 0);
                    hashes[name] = BitConverter.ToString(md5.Hash).Replace("-", "").ToLowerInvariant();
                }
                realNames[name] = name + "__" + hashes[name];
                WriteZip(Path.Combine(outputPath, realNames[name]), entries);
            }
            var text = new StringBuilder();
            foreach (var b in builds)
            {
                var name = b.assetBundleName.ToLowerInvariant();
                var deps = new List<string>();
                foreach (var d in b.dependencies ?? new string[0])
                    deps.Add(realNames[d.ToLowerInvariant()]);
                text.Append(realNames[name]).Append('\t').Append(hashes[name]).Append('\t').Append(string.Join(",", deps)).Append('\n');
            }
            var manifestName = Path.GetFileName(Path.GetFullPath(outputPath).TrimEnd('/', '\\'));
            WriteZip(Path.Combine(outputPath, manifestName), new List<KeyValuePair<string, byte[]>>
            {
                new KeyValuePair<string, byte[]>("AssetBundleManifest", Encoding.UTF8.GetBytes(text.ToString())),
            });
            return AssetBundle.LoadFromMemory(File.ReadAllBytes(Path.Combine(outputPath, manifestName))).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }

        private static void WriteZip(string path, List<KeyValuePair<string, byte[]>> entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                foreach (var e in entries)
                {
                    using (var s = zip.CreateEntry(e.Key).Open())
                        s.Write(e.Value, 0, e.Value.Length);
                }
            }
        }
    }
}
