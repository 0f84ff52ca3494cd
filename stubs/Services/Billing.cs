// Stands in for the in-app purchase store behind MTApplicationImp. The store can be reached, every
// purchase answers unpaid unless a test set that product paid with SetPaid, and restore returns
// no products unless a test set some with SetRestored.
using System;
using System.Collections.Generic;

namespace Platform
{
    public static class Billing
    {
        /// <summary>
        /// Product ids asked for, in order.
        /// </summary>
        public static readonly List<string> Purchases = new List<string>();
        public static int RestoreCount;

        static readonly HashSet<string> sPaid = new HashSet<string>();
        static readonly List<string> sRestored = new List<string>();

        public static bool CanMakePayments()
        {
            return true;
        }

        /// <summary>
        /// Answers (paid, productId, receipt); the receipt is empty when unpaid.
        /// </summary>
        public static void Purchase(string productId, Action<bool, string, string> callback)
        {
            Purchases.Add(productId);
            bool paid = sPaid.Contains(productId);
            callback(paid, productId, paid ? "receipt:" + productId : "");
        }

        public static void Restore(Action<List<string>> callback)
        {
            RestoreCount++;
            callback(new List<string>(sRestored));
        }

        // Tests only.
        public static void SetPaid(string productId)
        {
            sPaid.Add(productId);
        }

        // Tests only.
        public static void SetRestored(string productId)
        {
            sRestored.Add(productId);
        }

        public static void Reset()
        {
            Purchases.Clear();
            RestoreCount = 0;
            sPaid.Clear();
            sRestored.Clear();
        }
    }
}
