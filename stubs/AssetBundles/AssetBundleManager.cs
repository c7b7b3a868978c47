// Stand-in for Unity's sample AssetBundleManager: there are no bundle files; every bundle counts as downloaded once asked for, and a level "in a bundle" is loaded through SceneManager.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public class AssetBundleLoadOperation : IEnumerator
    {
        readonly IEnumerator steps;
        public AssetBundleLoadOperation(IEnumerator steps) { this.steps = steps; }
        public object Current { get { return steps == null ? null : steps.Current; } }
        public bool MoveNext() { return steps != null && steps.MoveNext(); }
        public void Reset() { }
    }

    public static class AssetBundleManager
    {
        static readonly HashSet<string> loaded = new HashSet<string>();
        public static string[] ActiveVariants = new string[0];

        static AssetBundleManager()
        {
            Host.Resetting += () => { loaded.Clear(); ActiveVariants = new string[0]; };
        }

        public static void SetSourceAssetBundleURL(string absolutePath) { }

        /// <summary>
        /// The operation ends on its first MoveNext, whereas the real Initialize first loads the
        /// bundle manifest.
        /// </summary>
        public static AssetBundleLoadOperation Initialize() { return new AssetBundleLoadOperation(null); }

        /// <summary>
        /// ActiveVariants is ignored and the name comes back as given, whereas the real manager
        /// uses ActiveVariants to pick the variant bundle.
        /// </summary>
        public static string RemapVariantName(string assetBundleName) { return assetBundleName; }

        public static void LoadAssetBundle(string assetBundleName) { loaded.Add(assetBundleName); }

        public static bool IsAssetBundleDownloaded(string assetBundleName) { return loaded.Contains(assetBundleName); }

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            loaded.Add(assetBundleName);
            return new AssetBundleLoadOperation(LoadLevel(levelName, isAdditive));
        }

        static IEnumerator LoadLevel(string levelName, bool isAdditive)
        {
            yield return SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        }
    }
}
