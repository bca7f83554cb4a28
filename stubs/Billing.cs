// Stand-in for the billing service: there is no store to pay through, so every purchase is answered
// unpaid and a restore restores nothing. Only a test's own call of PurchaseSuccessful makes one succeed.
using System;
using UnityEngine;

namespace ConsoliGSS
{
    public interface IGSSInAppPurchases
    {
        void PurchaseSuccessful(string Id);
        void PurchaseFailed(string Id);
    }

    [Serializable]
    public class SKU
    {
        public string ID;
    }

    public class GSSInAppPurchases : MonoBehaviour
    {
        public SKU[] SKUS;

        public static void PurchaseItem(string id, MonoBehaviour caller)
        {
            Debug.Log("Billing: " + id + " not paid");
            (caller as IGSSInAppPurchases)?.PurchaseFailed(id);
        }

        public static void restorePurchases(IGSSInAppPurchases caller) => Debug.Log("Billing: nothing to restore");
    }
}

// The same stand-in under the maker's other name.
public class PELDERIXInAppPurchases : ConsoliGSS.GSSInAppPurchases { }
