/*
 * Button that runs the base click handling, then raises a static OnItemClicked event with no
 * arguments.
 */
using System;
using UnityEngine;

public class UIStatisticsFacebookFriendsContinueButton : UIButtonHelper
{
    public static event System.Action OnItemClicked = delegate { };
    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked.Invoke();
    }
}
