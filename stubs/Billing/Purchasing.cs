// Stand-in for the engine's in-app purchasing service (UnityEngine.Purchasing). The store is ready as
// soon as it is initialised, and every purchase fails as unpaid (payment declined). Only a test may
// let it pay, for the next purchase alone, through StandInStore.PayNextPurchase().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true here; in Unity IAP it reflects whether the store offers the product.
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
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        /// <summary>
        /// The module argument is ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine("store: ready with " + string.Join(", ", builder.products.all.Select(p => p.definition.id)));
            // Calls OnInitialized at once and never OnInitializeFailed; Unity IAP initialises
            // asynchronously and can fail.
            listener.OnInitialized(new StandInStore(listener, builder.products), new StandInStore.Extensions());
        }
    }

    public class StandInStore : IStoreController
    {
        static bool _payNext;
        readonly IStoreListener _listener;
        public ProductCollection products { get; }
        internal class Extensions : IExtensionProvider { }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        // For tests only: the next purchase is paid.
        public static void PayNextPurchase() => _payNext = true;

        public void InitiatePurchase(Product product)
        {
            bool paid = _payNext;
            _payNext = false;
            Console.WriteLine($"store: purchase {product.definition.id} {(paid ? "paid" : "failed (payment declined)")}");
            // The Pending or Complete result is ignored; Unity IAP keeps a Pending purchase and
            // delivers it again until it is confirmed.
            if (paid) _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
