/*
 * Runs the base click handling and then raises a static share-statistics event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIShareStatisticOnFacebookButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }
}
