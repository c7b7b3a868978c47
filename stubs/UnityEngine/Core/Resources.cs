// Stand-in for Unity's UnityEngine.Resources and TextAsset: assets registered by the host, else files under Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] _bytes = new byte[0];
        public TextAsset() { }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } set { _bytes = Encoding.UTF8.GetBytes(value ?? ""); } }
        public byte[] bytes { get { return _bytes; } set { _bytes = value ?? new byte[0]; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> fromFiles = new Dictionary<string, Object>();
        static readonly string[] textExts = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] imageExts = { ".png", ".jpg", ".jpeg" };
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Reset() { registered.Clear(); fromFiles.Clear(); }

        static Object Fit(Object asset, Type type)
        {
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object FromFile(string file)
        {
            if (fromFiles.TryGetValue(file, out var asset)) return asset;
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            // Only the listed text and image extensions become assets. Any other file on disk
            // gives null here and is skipped, while Unity can also load audio, prefabs, materials
            // and other asset types from Resources.
            if (textExts.Contains(ext)) asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
            else if (imageExts.Contains(ext)) asset = new Sprite { name = name };
            return fromFiles[file] = asset;
        }

        static IEnumerable<Object> FilesAt(string path, bool all)
        {
            var full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            IEnumerable<string> files = Enumerable.Empty<string>();
            if (all && Directory.Exists(full)) files = Directory.GetFiles(full, "*", SearchOption.AllDirectories);
            else if (!all && Directory.Exists(Path.GetDirectoryName(full)))
                files = Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            return files.OrderBy(f => f, StringComparer.Ordinal).Select(FromFile).Where(a => a != null);
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out var asset) && Fit(asset, systemTypeInstance) != null) return Fit(asset, systemTypeInstance);
            return FilesAt(path, false).Select(a => Fit(a, systemTypeInstance)).FirstOrDefault(a => a != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var prefix = path.TrimEnd('/');
            var reg = registered.Where(kv => kv.Key == prefix || prefix == "" || kv.Key.StartsWith(prefix + "/")).OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value);
            return reg.Concat(FilesAt(prefix, true)).Select(a => Fit(a, systemTypeInstance)).Where(a => a != null).ToArray();
        }
    }
}
