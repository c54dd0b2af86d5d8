/*
 * Raises the shared button click event, then this class's static OnItemClicked, which every
 * instance shares.
 */
using System;
using UnityEngine;

public class UISignUpPopupCloseButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }
}
