// Stands in for the system share sheet behind MTApplicationImp. Nothing is shown: each request is
// logged and kept.
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public static class ShareSheet
    {
        public static readonly List<(string text, Texture2D texture)> Shared = new List<(string text, Texture2D texture)>();

        public static void Share(string text, Texture2D texture)
        {
            Debug.Log("Share: " + text);
            Shared.Add((text, texture));
        }

        public static void Reset()
        {
            Shared.Clear();
        }
    }
}
