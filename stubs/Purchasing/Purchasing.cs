// Stand-in for Unity IAP (UnityEngine.Purchasing); billing is not rebuilt: prices are what the host gives, and
// every purchase fails unpaid unless a test has called StoreStandIn.PayPurchasesForTest().
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);

        /// <summary>
        /// Here ProcessPurchase takes the product and returns nothing; in Unity IAP it takes
        /// PurchaseEventArgs and returns a PurchaseProcessingResult that tells the store whether
        /// the purchase is complete.
        /// </summary>
        void ProcessPurchase(Product product);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public class Product
    {
        public string id { get; internal set; }

        public string localizedPriceString { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.id == id);
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Products the store has no price for are not on sale.</summary>
        public static void Initialize(IStoreListener listener, params string[] productIds)
        {
            StoreStandIn store = new StoreStandIn(listener);
            foreach (string id in productIds)
            {
                if (StoreStandIn.prices.TryGetValue(id, out string price))
                {
                    store.products.all.Add(new Product { id = id, localizedPriceString = price });
                }
            }
            // OnInitialized is called at once, inside Initialize; Unity IAP reports it later, once
            // the store answers, or calls OnInitializeFailed.
            listener.OnInitialized(store);
        }
    }

    public class StoreStandIn : IStoreController
    {
        internal static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        private static bool paying;

        private readonly IStoreListener listener;

        internal StoreStandIn(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>The store's localized price text of a product (host data).</summary>
        public static void SetPrice(string productId, string priceText)
        {
            prices[productId] = priceText;
        }

        /// <summary>For tests only: purchases are paid from now on (false: unpaid again).</summary>
        public static void PayPurchasesForTest(bool pay = true)
        {
            paying = pay;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                Fail(new Product { id = productId }, PurchaseFailureReason.ProductUnavailable);
            }
            else if (!paying)
            {
                Fail(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                Host.Print("[store] " + productId + " paid " + product.localizedPriceString);
                listener.ProcessPurchase(product);
            }
        }

        private void Fail(Product product, PurchaseFailureReason reason)
        {
            Host.Print("[store] " + product.id + " not paid: " + reason);
            listener.OnPurchaseFailed(product, reason);
        }
    }
}
