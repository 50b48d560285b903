using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Pine.Unity
{
    /// <summary>
    /// In-app purchases through the store: product metadata, buying and restoring.
    /// </summary>
    public class IAPPurchasing : MonoBehaviour
    {
        public static IAPPurchasing _this;

        void Awake()
        {
            _this = this;
        }

        /// <summary>
        /// Null while the store has no metadata for the product.
        /// </summary>
        public ProductMetadata GetProductMetaData(string productId)
        {
            return Store.GetMetadata(productId);
        }

        /// <summary>
        /// A consumable product is used up when bought, so a restore does not bring it back.
        /// </summary>
        public void BuyProduct(string productId, bool consumable, Action<bool> onComplete)
        {
            Store.Purchase(productId, consumable, onComplete);
        }

        public void RestorePurchases(Action<string[]> onRestored)
        {
            Store.Restore(onRestored);
        }
    }
}
