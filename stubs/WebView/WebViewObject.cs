// Stand-in for the unity-webview plug-in's WebViewObject: no browser; it records the loaded URLs and visibility.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string url;
    public readonly List<string> loadedUrls = new List<string>();
    public bool visibility;

    public void Init(Action<string> cb) { }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void LoadURL(string url) { this.url = url; loadedUrls.Add(url); }

    public void SetVisibility(bool v) { visibility = v; }
}
