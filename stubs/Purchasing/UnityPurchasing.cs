// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initializes on a later frame and answers every purchase as unpaid unless a test lets it pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products[id] = new Product { definition = new ProductDefinition { id = id } };
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing: initialize " + builder.products.Count + " products");
            StoreStandIn store = new StoreStandIn(listener, builder.products);
            // Initialization always succeeds. OnInitializeFailed is never raised, though Unity IAP
            // raises it when the store is unavailable.
            Engine.Later(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>
    /// The store behind IStoreController. Purchases answer on a later frame: unpaid (PaymentDeclined)
    /// unless PayNextPurchases is set.
    /// </summary>
    public class StoreStandIn : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// Stand-in only, for tests: while true, purchases are paid. Engine.Reset clears it.
        /// </summary>
        public static bool PayNextPurchases { get; set; }

        static StoreStandIn()
        {
            Engine.Resetting += () => PayNextPurchases = false;
        }

        readonly IStoreListener listener;
        readonly Dictionary<string, Product> products;

        internal StoreStandIn(IStoreListener listener, Dictionary<string, Product> products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product;
            products.TryGetValue(productId, out product);
            bool paid = PayNextPurchases && product != null;
            Debug.Log("UnityPurchasing: purchase " + productId + (paid ? ", paid" : ", unpaid"));
            Engine.Later(() =>
            {
                if (paid)
                {
                    // The returned PurchaseProcessingResult is ignored, so every result acts the
                    // same.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
