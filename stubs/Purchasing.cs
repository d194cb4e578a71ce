// Stand-in for the store (UnityEngine.Purchasing). It answers unpaid: no product has a receipt until a
// test's own call to CompletePurchase, which then reaches the store listener's ProcessPurchase. See README.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }

    public class Product
    {
        public string id { get; internal set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.id == id);
    }

    public class PurchaseEventArgs { }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> paid = new HashSet<string>();
        static IStoreListener listener;
        static Store store;

        public static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
        {
            listener = storeListener;
            store = new Store();
            foreach (Product p in builder.products)
                store.products.all.Add(new Product { id = p.id, hasReceipt = paid.Contains(p.id) });
            // The listener is told at once, inside Initialize, whereas Unity's store answers later
            // and asynchronously.
            listener.OnInitialized(store, store);
        }

        /// <summary>For tests only: the player pays for the product, and the store tells its listener.</summary>
        public static void CompletePurchase(string id)
        {
            paid.Add(id);
            store.products.WithID(id).hasReceipt = true;
            // The listener gets event arguments with no product in this stub, whereas Unity's
            // carry the purchased product.
            listener.ProcessPurchase(new PurchaseEventArgs());
        }

        class Store : IStoreController, IExtensionProvider
        {
            public ProductCollection products { get; } = new ProductCollection();
        }
    }
}
