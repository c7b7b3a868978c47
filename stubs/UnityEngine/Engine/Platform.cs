// Stand-in for Unity's Caching, WWW and the Android JNI bridge (AndroidJavaClass/AndroidJavaObject): plain;
// WWW reads file:// URLs and makes no network requests; the Java bridge logs each call and answers default values,
// or, where a Java object is asked for, a stand-in object named after the class and member asked for.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool CleanCache() => true;
    }

    public class WWW : IEnumerator, IDisposable
    {
        public string text { get; } = "";
        public byte[] bytes { get; } = new byte[0];
        public bool isDone => true;
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                }
            }
            catch (Exception) { }
        }
        public bool MoveNext() => !isDone;
        public void Reset() { }
        public object Current => null;
        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        protected static T Answer<T>(string what) { Debug.Log("AndroidJava: " + what); return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(what) : default(T); }
        public void Call(string methodName, params object[] args) => Answer<object>(className + "." + methodName);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(className + "." + methodName);
        public T GetStatic<T>(string fieldName) => Answer<T>(className + "." + fieldName);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
