/*
 * The store listener over Unity IAP: registers one product per PurchaseTypes, buys on request and hands a
 * paid purchase to FirebaseController.ActivatePurchase; a restore hands the owned subscriptions to
 * FirebaseController.UpdateForSubscription. Pages hear the products and the outcome through static events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : GenericSingletonClass<IAPController>, IStoreListener
{
    public static event Action<Product[]> OnProductsUpdated = delegate { };
    public static event Action<bool> OnPurchaseResulted = delegate { };

    /// <summary>
    /// Each purchase type maps to one store id; Start registers RemoveAds as non-consumable and the
    /// rest as subscriptions.
    /// </summary>
    private static readonly Dictionary<PurchaseTypes, string> productIds = new Dictionary<PurchaseTypes, string>()
    {
        { PurchaseTypes.Month, "valmevik.brainup.monthly" },
        { PurchaseTypes.ThreeMonth, "valmevik.brainup.3monthly" },
        { PurchaseTypes.SixMonth, "valmevik.brainup.6monthly" },
        { PurchaseTypes.TwelveMonth, "valmevik.brainup.yearly" },
        { PurchaseTypes.RemoveAds, "valmevik.brainup.removeads" },
    };

    IStoreController storeController;
    IExtensionProvider storeExtensions;

    /// <summary>
    /// Both are set only in OnInitialized, so nothing can be bought or restored before the store
    /// answers.
    /// </summary>
    bool IsInitialized { get { return storeController != null && storeExtensions != null; } }

    public void Start()
    {
        // Returns early once the store is set up, so a second call does not initialize again.
        if (IsInitialized) return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var item in productIds)
        {
            builder.AddProduct(item.Value, item.Key == PurchaseTypes.RemoveAds ? ProductType.NonConsumable : ProductType.Subscription);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void PurchaseButtonClick(PurchaseTypes type)
    {
        string productId;
        Product product = null;
        if (IsInitialized && productIds.TryGetValue(type, out productId))
        {
            product = storeController.products.WithID(productId);
        }

        // A store that is not ready, an unknown type or an unavailable product all go to
        // OnPurchaseFailed with ProductUnavailable, so listeners still get false; product may be
        // null there.
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchasing product: " + product.definition.id);
            storeController.InitiatePurchase(product);
        }
        else
        {
            OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
        }
    }

    public void RestoreButtonClick()
    {
        if (!IsInitialized) return;
        // Restore goes through the Apple store extension.
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
    }

    private void OnTransactionsRestored(bool result)
    {
        Debug.Log("RestoreTransactions result: " + result);
        // The restore result is only logged. Only subscriptions that have a receipt are passed on,
        // and the list is passed on even when empty.
        List<SubscriptionInfo> subscriptions = new List<SubscriptionInfo>();
        foreach (Product product in storeController.products.all)
        {
            if (product.hasReceipt && product.definition.type == ProductType.Subscription)
            {
                subscriptions.Add(new SubscriptionManager(product, null).getSubscriptionInfo());
            }
        }
        GenericSingletonClass<FirebaseController>.Instance.UpdateForSubscription(subscriptions);
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        OnProductsUpdated(controller.products.all);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP OnInitializeFailed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // ActivatePurchase runs first; returning Complete tells Unity IAP the purchase is
        // finished, so it is not handed back again.
        GenericSingletonClass<FirebaseController>.Instance.ActivatePurchase(e, e.purchasedProduct.definition.id);
        OnPurchaseResulted(true);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("IAP OnPurchaseFailed: " + (product != null ? product.definition.id : "-") + " " + reason);
        OnPurchaseResulted(false);
    }
    #endregion
}
