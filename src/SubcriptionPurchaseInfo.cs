/*
 * Captures a Unity IAP subscription purchase and flattens it into a string-keyed dictionary for
 * storage. The PurchaseEventArgs constructor copies the product definition, receipt and
 * transaction id, and derives the subscription length from the product id. The parameterless
 * constructor fills in fixed test values. ToDictionary reads product details from definition and
 * serializes its nested objects to JSON strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;


[Serializable]
public class SubcriptionPurchaseInfo
{
    public ProductDefinition definition;
    public string id;
    public PayoutDefinition payout;
    public IEnumerable<PayoutDefinition> payouts;
    public string storeSpecificId;
    public ProductType type;
    public bool hasReceipt;
    public string receipt;
    public string transactionID;
    public PurchaseTypes purchaseType;



    public SubcriptionPurchaseInfo(PurchaseEventArgs e)
    {
        definition = e.purchasedProduct.definition;
        hasReceipt = e.purchasedProduct.hasReceipt;
        receipt = e.purchasedProduct.receipt;
        transactionID = e.purchasedProduct.transactionID;
        purchaseType = GetType(e.purchasedProduct.definition.id);
    }

    public SubcriptionPurchaseInfo()
    {
        definition = new ProductDefinition("montly", "montly", ProductType.Subscription);
        hasReceipt = true;
        receipt = "test";
        transactionID = "test";
        purchaseType = PurchaseTypes.Month;
    }
    
    public string purchaseTypeString => purchaseType.ToString();
    
    /// <summary>
    /// Unknown product ids fall back to Trial. The three known ids map to one, three and twelve
    /// months.
    /// </summary>
    public PurchaseTypes GetType(string productId) {
        var type = PurchaseTypes.Trial;

        switch (productId)
        {
            case "valmevik.brainup.monthly":
                type = PurchaseTypes.Month;
                break;
            case "valmevik.brainup.3monthly":
                type = PurchaseTypes.ThreeMonth;
                break;
            case "valmevik.brainup.yearly":
                type = PurchaseTypes.TwelveMonth;
                break;
        }

        return type;
    }

    /// <summary>
    /// purchaseType is stored twice, once as the enum's integer value and once as its name.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>()
        {
            {"productId", definition.id },
            {"payout",JsonUtility.ToJson(definition.payout) },
            {"payouts",JsonUtility.ToJson(definition.payouts) },
            {"storeSpecificId",(definition.storeSpecificId) },
            {"ProductType",definition.type.ToString() },
            {"ProductDefinitionJson",JsonUtility.ToJson(definition) },
            {"hasReceipt" , hasReceipt },
            {"receipt" , receipt },
            {"transactionID" , transactionID },
            {"purchaseType" , (int)purchaseType },
            {"purchaseTypeString" , purchaseTypeString },
        };
    }
}
