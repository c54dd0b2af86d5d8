using UnityEngine;

public class UIIAPRestoreButton : UIButtonHelper
{
    public override void OnClicked()
    {
        base.OnClicked();
        GenericSingletonClass<IAPController>.Instance.RestoreButtonClick();
    }
}
