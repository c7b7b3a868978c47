// Stand-in for the publisher's analytics SDK (DMOAnalytics): nothing is sent; each logged event is kept with its data for the tests to read.
using System.Collections.Generic;
using UnityEngine;

namespace Disney.DMOAnalytics
{
    public class DMOAnalytics
    {
        static DMOAnalytics _shared;
        public readonly List<KeyValuePair<string, Dictionary<string, object>>> loggedEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        static DMOAnalytics() { Host.Resetting += () => _shared = null; }

        public static DMOAnalytics SharedAnalytics { get { return _shared ?? (_shared = new DMOAnalytics()); } }

        public void LogAnalyticsEventWithContext(string eventName, Dictionary<string, object> context)
        {
            loggedEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, context));
        }
    }
}
