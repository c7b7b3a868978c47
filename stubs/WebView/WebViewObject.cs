// Stand-in for the unity-webview plug-in's WebViewObject: no browser; it records the callback, margins, loaded URLs and visibility.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public Action<string> callback;
    public int[] margins = new int[4];
    public string url;
    public readonly List<string> loadedUrls = new List<string>();
    public bool visibility;

    public void Init(Action<string> cb) { callback = cb; }

    public void SetMargins(int left, int top, int right, int bottom) { margins = new[] { left, top, right, bottom }; }

    public void LoadURL(string url) { this.url = url; loadedUrls.Add(url); }

    public void SetVisibility(bool v) { visibility = v; }
}
