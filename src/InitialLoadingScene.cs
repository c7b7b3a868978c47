/*
 * Starts the game by running three coroutines one after another from Start: it points the asset
 * bundle manager at the bundle folder under streaming assets and initializes it, then loads the
 * locale bundle for the current region, then loads the title scene from its own bundle. Each step
 * is awaited before the next begins, so the title scene loads only after the locale bundle has
 * downloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public class InitialLoadingScene : MonoBehaviour {
    private string[] _availableLocales = { "en" };

    IEnumerator Start() {
        yield return StartCoroutine(Initialize());
        yield return StartCoroutine(InitializeLocalization());

        yield return StartCoroutine(InitializeLevelAsync("TitleScene", false));
    }

    void InitializeSourceURL() {
        AssetBundleManager.SetSourceAssetBundleURL(Application.streamingAssetsPath + "/AssetBundles/");
    }

    protected IEnumerator Initialize() {
        // Keeps this object alive through scene loads, so the coroutines running on it are not
        // stopped when the title scene replaces the current one.
        DontDestroyOnLoad(gameObject);
        InitializeSourceURL();

        // Initialize can return null, and only a non-null request is awaited.
        var request = AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
    }

    protected IEnumerator InitializeLocalization() {
        // Choose what locale to load
        AssetBundleManager.ActiveVariants = new string[1] { LocalizationUtil.m_regionPrefix };
        string localeBundleName = "locale";

        localeBundleName = AssetBundleManager.RemapVariantName(localeBundleName);
        AssetBundleManager.LoadAssetBundle(localeBundleName);
        string outError = string.Empty;

        // Wait for the locale to load
        while (!AssetBundleManager.IsAssetBundleDownloaded(localeBundleName)) {
            // Checks once per frame with no timeout, so Start stays here until the bundle reports
            // it has downloaded.
            yield return null;
        }
    }

    protected IEnumerator InitializeLevelAsync(string levelName, bool isAdditive) {
        float startTime = Time.realtimeSinceStartup;

        // The bundle name is the lowercased scene name plus "-unity3d", so "TitleScene" gives
        // "titlescene-unity3d"; a null request ends the coroutine with no log line.
        var request = AssetBundleManager.LoadLevelAsync(levelName.ToLower() + "-unity3d", levelName, isAdditive);
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        // The time comes from realtimeSinceStartup, so timeScale does not affect the reported
        // duration.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        Debug.Log("Finished loading scene " + levelName + " in " + elapsedTime + " seconds");
    }
}
