// Stand-in for Unity IAP (UnityEngine.Purchasing), only what IAPController, FirebaseController and
// SubcriptionPurchaseInfo use. A billing stand-in that answers UNPAID: every purchase fails with
// PaymentDeclined and a restore finds nothing owned. StandInStore.Paid = true (set by tests only, never by
// src/ or host/; cleared on Engine.Reset) makes a purchase succeed with a receipt. Answers arrive through
// Engine.Post, i.e. on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum Result { True, False, Unsupported }

    [Serializable]
    public class PayoutDefinition { }

    [Serializable]
    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public IEnumerable<PayoutDefinition> payouts { get; } = new List<PayoutDefinition>();
        public PayoutDefinition payout => payouts.FirstOrDefault();
    }

    public class Product
    {
        internal Product(ProductDefinition d) { definition = d; }
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true in this stub; in Unity IAP it depends on the product metadata the store
        /// returned at initialization.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }
    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// Ignores the modules it is given and always starts an empty builder; Unity IAP sets up
        /// its stores from these modules.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (var d in builder.products) store.products.list.Add(new Product(d));
            Engine.Post(() => listener.OnInitialized(store, store));
        }
    }

    /// The local store: unpaid unless a test sets Paid.
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static bool Paid;
        static int s_Transactions;
        static StandInStore() { Engine.OnReset += () => { Paid = false; s_Transactions = 0; }; }

        readonly IStoreListener m_Listener;
        internal StandInStore(IStoreListener listener) { m_Listener = listener; }

        public ProductCollection products { get; } = new ProductCollection();
        /// <summary>
        /// Casts the store itself, so only IAppleExtensions or IStoreExtension can be asked for;
        /// any other extension type throws InvalidCastException, where Unity IAP returns the
        /// extension its store module registered.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void InitiatePurchase(Product product) => Engine.Post(() =>
        {
            if (!Paid) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            product.transactionID = "standin-" + (++s_Transactions);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        });

        // Owned purchases already carry their receipts on the products; nothing more is delivered.
        public void RestoreTransactions(Action<bool> callback) => Engine.Post(() => callback(true));
    }

    public class SubscriptionManager
    {
        readonly Product m_Product;
        /// <summary>
        /// Ignores intro_json and the product's receipt, and getSubscriptionInfo always answers
        /// with the fixed SubscriptionInfo below; Unity IAP reads these values from the receipt.
        /// </summary>
        public SubscriptionManager(Product product, string intro_json) { m_Product = product; }
        public SubscriptionInfo getSubscriptionInfo() => new SubscriptionInfo(m_Product.definition.id);
    }

    /// An owned stand-in subscription: active, one month, with a month left (no wall clock).
    public class SubscriptionInfo
    {
        readonly string m_Id;
        internal SubscriptionInfo(string id) { m_Id = id; }
        public string getProductId() => m_Id;
        public TimeSpan getSubscriptionPeriod() => TimeSpan.FromDays(30);
        public DateTime getExpireDate() => new DateTime(2000, 1, 31);
        public Result isSubscribed() => Result.True;
        public Result isExpired() => Result.False;
        public Result isCancelled() => Result.False;
        public Result isFreeTrial() => Result.False;
        public Result isAutoRenewing() => Result.True;
        public TimeSpan getRemainingTime() => TimeSpan.FromDays(30);
        public Result isIntroductoryPricePeriod() => Result.False;
        public string getIntroductoryPrice() => "not available";
        public long getIntroductoryPricePeriodCycles() => 0;
    }
}
