/*
 * Turns a path relative to StreamingAssets into a URL a web view can load: the platform's
 * streamingAssetsPath is already a URL on some devices (jar:file://...), a plain folder elsewhere.
 */
using System.IO;
using UnityEngine;

namespace com.bravavel
{
	public static class StreamingAssetsHelper
	{
		public static string GetRealFilePath(string path)
		{
			string fullPath = Path.Combine(Application.streamingAssetsPath, path);
			return fullPath.Contains("://") ? fullPath : "file://" + fullPath;
		}
	}
}
