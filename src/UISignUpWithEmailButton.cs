/*
 * Raises the shared click event first, then the static OnItemClicked of this class.
 */
using System;
using UnityEngine;

public class UISignUpWithEmailButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }
}
