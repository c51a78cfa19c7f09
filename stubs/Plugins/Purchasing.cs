// Stand-in for Unity IAP's codeless IAPButton and the app store behind it. Billing is not rebuilt: pressing
// an IAPButton asks this store, which answers unpaid (onPurchaseFailed) a moment later. Only a test's own
// call to Store.PayNextPurchase() makes it answer paid, once.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class Product { }

    public static class Store
    {
        static bool s_PayNext;

        /// <summary>For tests only: the next purchase is answered paid.</summary>
        public static void PayNextPurchase() { s_PayNext = true; }

        internal static bool Answer()
        {
            bool paid = s_PayNext;
            s_PayNext = false;
            return paid;
        }
    }

    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => Invoke("Answer", 0.5f));
        }

        void Answer()
        {
            var product = new Product();
            if (Store.Answer()) onPurchaseComplete.Invoke(product);
            else onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
