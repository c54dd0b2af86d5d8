/*
 * After the base click handling, asks the IAP controller to restore purchases.
 */
using UnityEngine;

public class UIIAPRestoreButton : UIButtonHelper
{
    public override void OnClicked()
    {
        base.OnClicked();
        IAPController.Instance.RestoreButtonClick();
    }
}
