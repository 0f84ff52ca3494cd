// Stands in for the device's haptic feedback (taptic engine) behind MTApplicationImp. Nothing
// vibrates: each impact is logged and kept.
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public static class Haptics
    {
        public static readonly List<string> Impacts = new List<string>();

        public static void Impact(string type)
        {
            Debug.Log("Haptics: " + type);
            Impacts.Add(type);
        }

        public static void Reset()
        {
            Impacts.Clear();
        }
    }
}
