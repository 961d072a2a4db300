// Stand-in for Unity IAP's codeless billing (UnityEngine.Purchasing): the store answers unpaid. No
// product has a receipt, and a purchase attempt fails with a PurchaseFailureReason. Only a test's own
// call (CodelessIAPStoreListener.GrantReceiptForTest) makes a product paid; nothing in the program calls it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public class ProductDefinition
    {
        public string id { get; }
        internal ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt { get { return CodelessIAPStoreListener.Instance.IsPaid(definition.id); } }
        internal Product(string id) { definition = new ProductDefinition(id); }
    }

    public class CodelessIAPStoreListener
    {
        public static CodelessIAPStoreListener Instance { get; private set; } = new CodelessIAPStoreListener();

        readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>Any product id is known to the store; none has a receipt unless a test granted one.</summary>
        public Product GetProduct(string productId)
        {
            return string.IsNullOrEmpty(productId) ? null : new Product(productId);
        }

        internal bool IsPaid(string productId) { return paid.Contains(productId); }

        /// <summary>Test hook: the product counts as paid from now on (it has a receipt and a purchase of it
        /// completes). Nothing in the program calls this.</summary>
        public void GrantReceiptForTest(string productId)
        {
            paid.Add(productId);
            Debug.Log("Billing: receipt granted for " + productId + " (test)");
        }

        /// <summary>Test hook: a fresh store with no receipts.</summary>
        public static void ResetForTest() { Instance = new CodelessIAPStoreListener(); }
    }

    /// <summary>The buy button of codeless billing. Its two events are wired by the scene (in Unity, the
    /// Inspector); Purchase is what a press of the button does.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        /// <summary>Asks the store for the product: it fails with PaymentDeclined unless a test made it paid.</summary>
        public void Purchase()
        {
            Product product = CodelessIAPStoreListener.Instance.GetProduct(productId);
            if (product == null)
            {
                Debug.Log("Billing: purchase of " + productId + " failed: ProductUnavailable");
                onPurchaseFailed.Invoke(null, PurchaseFailureReason.ProductUnavailable);
            }
            else if (!product.hasReceipt)
            {
                Debug.Log("Billing: purchase of " + productId + " failed: PaymentDeclined");
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                Debug.Log("Billing: purchase of " + productId + " complete");
                onPurchaseComplete.Invoke(product);
            }
        }

        public class OnPurchaseCompletedEvent : UnityEventBase
        {
            readonly List<System.Action<Product>> listeners = new List<System.Action<Product>>();
            public void AddListener(System.Action<Product> call) { listeners.Add(call); }
            public void Invoke(Product product) { foreach (var a in listeners.ToArray()) a(product); }
        }

        public class OnPurchaseFailedEvent : UnityEventBase
        {
            readonly List<System.Action<Product, PurchaseFailureReason>> listeners = new List<System.Action<Product, PurchaseFailureReason>>();
            public void AddListener(System.Action<Product, PurchaseFailureReason> call) { listeners.Add(call); }
            public void Invoke(Product product, PurchaseFailureReason reason) { foreach (var a in listeners.ToArray()) a(product, reason); }
        }
    }
}
