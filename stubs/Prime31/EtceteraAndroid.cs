// Stand-in for the Prime31 Etcetera plug-in for Android: no native dialogs or web views; what they are given is recorded, and an alert button press is raised by the host part.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        // title, message, then the button labels.
        public static string[] lastAlert;
        public static readonly List<string[]> alerts = new List<string[]>();
        public static readonly List<string> webViewUrls = new List<string>();

        static EtceteraAndroid() { Host.Resetting += () => { lastAlert = null; alerts.Clear(); webViewUrls.Clear(); }; }

        public static void showAlert(string title, string message, string positiveButton)
        {
            alerts.Add(lastAlert = new[] { title, message, positiveButton });
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            alerts.Add(lastAlert = new[] { title, message, positiveButton, negativeButton });
        }

        public static void showWebView(string url) { webViewUrls.Add(url); }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;

        static EtceteraAndroidManager() { Host.Resetting += () => alertButtonClickedEvent = null; }

        // Host part: the user pressed the alert button with this label.
        public static void RaiseAlertButtonClicked(string positiveButton) { alertButtonClickedEvent?.Invoke(positiveButton); }
    }
}
