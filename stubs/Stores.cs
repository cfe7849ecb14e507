// Stand-in for the store billing service (Stores): it answers unpaid. Only a test's own call to
// AnswerPaidForTest switches it to paid, and then the purchase event is raised.
using System;
using UnityEngine;

namespace Stores
{
    public enum StoreProduct { SmallGemProduct, MediumGemProduct, LargeGemProduct, GemsBundle }

    public class PurchasesInAppManager
    {
        static PurchasesInAppManager instance;
        public static PurchasesInAppManager Instance => instance ??= new PurchasesInAppManager();

        bool paid;

        public event Action<string, StoreProduct> OnProductPurchased;

        public void AnswerPaidForTest() => paid = true;

        public void BuyProduct(StoreProduct product)
        {
            if (!paid)
            {
                Debug.Log("store: " + product + " was not paid");
                return;
            }
            Debug.Log("store: " + product + " paid");
            OnProductPurchased?.Invoke(product.ToString(), product);
        }
    }
}
