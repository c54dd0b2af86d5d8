/*
 * Always raises the static event with the serialized item type. When isCallingDirectlyPurchase is
 * true, which is the default, it also starts the purchase through the IAP controller singleton.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class UIPurchasePremiumButton : UIButtonHelper
{
    public static event Action<PurchaseTypes> OnPurchaseItemClicked = delegate { };

    [SerializeField]
    private PurchaseTypes m_ItemType;

    private string productId;

    [SerializeField]
    private bool isCallingDirectlyPurchase = true;

    public override void OnClicked()
    {
        base.OnClicked();
        OnPurchaseItemClicked(m_ItemType);

        if (isCallingDirectlyPurchase)
        {
            GenericSingletonClass<IAPController>.Instance.PurchaseButtonClick(m_ItemType);
        }
    }
}
