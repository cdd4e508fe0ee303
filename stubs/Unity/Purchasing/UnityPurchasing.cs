// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that declines every payment; only a test's own code may make it pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    /// <summary>
    /// Only Complete exists here; Unity IAP also has Pending, which leaves a purchase unfinished
    /// until it is confirmed.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }

    /// <summary>
    /// With no reasons defined, OnInitializeFailed is never called here; Unity IAP reports reasons
    /// such as PurchasingUnavailable.
    /// </summary>
    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The type is dropped here; Unity IAP keeps it in the product definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set only by a test's own code: the store then takes the payment instead of declining it
        public static bool StorePays;

        // The store answers on a later frame, from its own object, as Unity IAP does
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            GameObject go = new GameObject("UnityPurchasing");
            Object.DontDestroyOnLoad(go);
            Store store = go.AddComponent<Store>();
            store.Listener = listener;
            store.Products = builder.Products;
            store.Answers.Enqueue(() => listener.OnInitialized(store, store));
        }
    }

    internal class Store : MonoBehaviour, IStoreController, IExtensionProvider
    {
        internal IStoreListener Listener;
        internal List<ProductDefinition> Products;
        internal Queue<Action> Answers = new Queue<Action>();

        public void InitiatePurchase(string productId)
        {
            Product product = new Product { definition = Products.Find(p => p.id == productId) };
            Answers.Enqueue(() =>
            {
                if (UnityPurchasing.StorePays)
                {
                    Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        void Update()
        {
            for (int n = Answers.Count; n > 0; n--)
            {
                Answers.Dequeue()();
            }
        }
    }
}
