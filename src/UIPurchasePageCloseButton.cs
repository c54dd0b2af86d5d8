/*
 * Raises the static close event either on a click or, while enabled, when the IAP controller
 * reports a successful purchase, so the purchase page closes after buying.
 */
using System;
using UnityEngine;

public class UIPurchasePageCloseButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnEnable()
    {
        base.OnEnable();
        IAPController.OnPurchaseResulted += IAPController_OnPurchaseResulted;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        IAPController.OnPurchaseResulted -= IAPController_OnPurchaseResulted;
    }

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }

    void IAPController_OnPurchaseResulted(bool isSuccess)
    {
        if (isSuccess)
        {
            OnItemClicked();
        }
    }
}
