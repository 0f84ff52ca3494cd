// Stands in for the analytics service behind MTApplicationImp. Events are logged and kept, not sent.
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public static class Analytics
    {
        public static readonly List<(string name, Dictionary<string, object> values)> Events = new List<(string name, Dictionary<string, object> values)>();

        public static void CustomEvent(string name, Dictionary<string, object> values)
        {
            string text = name;
            foreach (var item in values)
            {
                text += " " + item.Key + "=" + item.Value;
            }
            Debug.Log("Analytics: " + text);
            Events.Add((name, values));
        }

        public static void Reset()
        {
            Events.Clear();
        }
    }
}
