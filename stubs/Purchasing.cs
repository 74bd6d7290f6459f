// Stand-in for Unity IAP (UnityEngine.Purchasing): billing. It initializes with the products the game
// configures, none has a receipt, and every purchase fails as unpaid. Nothing here calls ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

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

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        public Product(string id)
        {
            definition = new ProductDefinition(id);
            availableToPurchase = true;
            hasReceipt = false;
        }

        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
        public bool hasReceipt { get; }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            foreach (Product product in all)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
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
        internal readonly List<Product> products = new List<Product>();
        // The store settings the game can configure: Google Play's.
        private readonly List<object> configurations = new List<object> { new GooglePlayConfiguration() };

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The modules passed are ignored and every builder offers only a Google Play
        /// configuration, whereas Unity IAP builds its configurations from the modules given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is dropped, unlike Unity IAP, which keeps it in the product's
        /// definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id));
            return this;
        }

        public T Configure<T>()
        {
            foreach (object configuration in configurations)
            {
                if (configuration is T found)
                {
                    return found;
                }
            }
            throw new ArgumentException("No binding for configuration type " + typeof(T));
        }

        // No receipt is checked here, so the key is not kept.
        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key)
            {
            }
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized is called at once, before Initialize returns, and OnInitializeFailed never
        /// is; in Unity IAP initialization completes later through the listener and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            ProductCollection products = new ProductCollection(new List<Product>(builder.products));
            listener.OnInitialized(new StoreController(listener, products), new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            // Nobody pays here: every purchase is declined.
            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("Store: purchase of " + product.definition.id + " failed: unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }
    }
}
