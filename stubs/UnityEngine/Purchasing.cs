// Stand-in for the in-app purchasing API (UnityEngine.Purchasing and .Security): a store that answers unpaid, so every purchase fails, unless StandardPurchasingModule.TestPaid is set (internal: only the tests can set it) to make purchases succeed; restoring restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public ProductMetadata(string priceString) { localizedPriceString = priceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// This is always true here, while in Unity it reflects what the store reported for the
        /// product.
        /// </summary>
        public bool availableToPurchase => true;
        internal Product(ProductDefinition d, ProductMetadata m) { definition = d; metadata = m; }
    }

    public class ProductCollection
    {
        readonly Product[] all;
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        internal static bool TestPaid;
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored here, while in Unity they pick the store that the builder
        /// configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) { listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable); return; }
            // Every product gets the same fixed price string, while Unity takes it from the store.
            var store = new Store(listener, builder.products.Select(d => new Product(d, new ProductMetadata("¥120"))).ToArray());
            // The listener is answered before Initialize returns, while Unity IAP answers later,
            // once the store replies.
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener l, Product[] all) { listener = l; products = new ProductCollection(all); }
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            public void RestoreTransactions(Action<bool> callback) { Engine.Output("store: restore (nothing to restore)"); callback(true); }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !StandardPurchasingModule.TestPaid || Application.internetReachability == NetworkReachability.NotReachable)
                {
                    var reason = product == null ? PurchaseFailureReason.ProductUnavailable : StandardPurchasingModule.TestPaid ? PurchaseFailureReason.PurchasingUnavailable : PurchaseFailureReason.PaymentDeclined;
                    Engine.Output("store: purchase " + product?.definition.id + " failed: " + reason);
                    listener.OnPurchaseFailed(product, reason);
                    return;
                }
                Engine.Output("store: purchase " + product.definition.id + " paid");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // BuyScript imports this namespace; nothing of it is used.
    public class IAPSecurityException : Exception { }
}
