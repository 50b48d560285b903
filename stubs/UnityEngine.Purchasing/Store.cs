// Stand-in for the app store's billing service behind Unity IAP (not Unity's code). It answers unpaid: a purchase
// fails and a restore finds nothing, unless a test's own call approves a purchase first.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public static class Store
    {
        static readonly HashSet<string> _approved = new HashSet<string>();
        static readonly List<string> _owned = new List<string>();

        static Store() { Engine.Resetting += () => { _approved.Clear(); _owned.Clear(); }; }

        /// <summary>No store is reached, so no product has store metadata.</summary>
        public static ProductMetadata GetMetadata(string productId) { return null; }

        /// <summary>A paid product is kept to restore unless it is consumable.</summary>
        public static void Purchase(string productId, bool consumable, Action<bool> onResult)
        {
            bool paid = _approved.Remove(productId);
            if (paid && !consumable) _owned.Add(productId);
            Debug.Log("Store purchase " + productId + (paid ? " paid" : " failed"));
            onResult(paid);
        }

        public static void Restore(Action<string[]> onResult) { onResult(_owned.ToArray()); }

        /// <summary>For tests only: the next purchase of this product is paid.</summary>
        public static void ApprovePurchase(string productId) { _approved.Add(productId); }
    }
}
