// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service, written from the game's calls.
// Nothing is paid here: every product is unpaid and a purchase fails, unless a test's own call has
// set acceptPurchases (no start option or setting can).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition { public string id; public ProductType type; }
    public class ProductMetadata { public string localizedTitle = "", localizedPriceString = ""; }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool hasReceipt { get; internal set; }
        /// <summary>
        /// Always true here, whatever the product, unlike Unity IAP, where the store can report a
        /// product as unavailable.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition { id = id, type = type }); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Store listing (title, price string) per product id, set by the host.</summary>
        public static readonly Dictionary<string, (string title, string price)> Catalog = new Dictionary<string, (string, string)>();
        /// <summary>Only a test's own call sets this: the store then accepts purchases.</summary>
        public static bool acceptPurchases;
        static readonly HashSet<string> owned = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            foreach (ProductDefinition d in builder.products)
            {
                Catalog.TryGetValue(d.id, out var listing);
                store.products.all.Add(new Product { definition = d, hasReceipt = owned.Contains(d.id), metadata = new ProductMetadata { localizedTitle = listing.title ?? d.id, localizedPriceString = listing.price ?? "" } });
            }
            // The listener is told synchronously inside Initialize, unlike Unity IAP, where
            // initialization finishes later, after the store answers.
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product)
            {
                if (!acceptPurchases) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                if (product.definition.type != ProductType.Consumable) { product.hasReceipt = true; owned.Add(product.definition.id); }
                // The returned result is ignored, so Pending leaves nothing awaiting confirmation,
                // unlike Unity IAP, which keeps a pending purchase until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            public void RestoreTransactions(Action<bool> callback) => callback(owned.Count > 0);
        }
    }
}
