/*
 * Passes a click to the base handler, then raises this popup's static close event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAfterGamePurchasePageCloseButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }
}
