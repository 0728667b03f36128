// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: it initialises with the products it is
// given and lists them, and answers every purchase unpaid (OnPurchaseFailed); nothing restores. Like the real
// store it answers on a later frame. Only a test's own call (StandInStoreController.TestCompletePurchase) makes a
// purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    // No store sets prices or titles.
    public class ProductMetadata
    {
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; } = new ProductMetadata();

        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        // Null for an id the store was not given.
        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        // A second product with the same id is ignored.
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.All(p => p.id != id))
                products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            ProductDefinition[] definitions = builder.products.ToArray();
            StandInStore.Later(() =>
            {
                if (definitions.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                StandInStoreController controller = new StandInStoreController(listener, definitions);
                StandInStoreController.current = controller;
                listener.OnInitialized(controller, new StandInExtensionProvider());
            });
        }
    }

    public sealed class StandInStoreController : IStoreController
    {
        internal static StandInStoreController current;

        private readonly IStoreListener listener;

        internal StandInStoreController(IStoreListener listener, ProductDefinition[] definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions.Select(d => new Product(d)).ToArray());
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            Product known = products.WithID(productId);
            Product product = known ?? new Product(new ProductDefinition(productId));
            StandInStore.Later(() => listener.OnPurchaseFailed(product,
                known == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined));
        }

        // For tests only (nothing in the game calls it): the last initialised store delivers a paid purchase of the
        // product now. False when the store is not initialised or does not sell it.
        public static bool TestCompletePurchase(string productId)
        {
            Product product = current?.products.WithID(productId);
            if (product == null)
                return false;
            product.hasReceipt = true;
            current.listener.ProcessPurchase(new PurchaseEventArgs(product));
            return true;
        }
    }

    internal sealed class StandInExtensionProvider : IExtensionProvider
    {
    }

    // Runs the store's answers on the next frame of the host clock.
    internal static class StandInStore
    {
        private static readonly List<Action> pending = new List<Action>();
        private static bool hooked;

        internal static void Later(Action answer)
        {
            if (!hooked)
            {
                hooked = true;
                Host.Frame += Answer;
            }
            pending.Add(answer);
        }

        // For Host.Reset: no store is initialised and no answer is due.
        internal static void Clear()
        {
            pending.Clear();
            StandInStoreController.current = null;
        }

        private static void Answer()
        {
            Action[] answers = pending.ToArray();
            pending.Clear();
            foreach (Action answer in answers)
                answer();
        }
    }
}
