// Stands in for the device's local notification service behind MTApplicationImp. Nothing is
// posted: scheduled notifications are kept with their delay until CancelAll.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public static class LocalNotifications
    {
        public static bool Registered;
        public static readonly List<(string text, TimeSpan delay)> Scheduled = new List<(string text, TimeSpan delay)>();

        public static void Register()
        {
            Registered = true;
            Debug.Log("LocalNotifications: registered");
        }

        public static void Schedule(string text, TimeSpan delay)
        {
            Debug.Log("LocalNotifications: in " + delay.TotalDays + " days: " + text);
            Scheduled.Add((text, delay));
        }

        public static void CancelAll()
        {
            Debug.Log("LocalNotifications: cleared " + Scheduled.Count);
            Scheduled.Clear();
        }

        public static void Reset()
        {
            Registered = false;
            Scheduled.Clear();
        }
    }
}
