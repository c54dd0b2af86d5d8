/*
 * After base click handling, raises a static event, which the empty default handler keeps callable
 * with no subscribers.
 */
using System;
using UnityEngine;

public class UIQuitGameButton : UIButtonHelper
{
    public static event Action OnQuitGameClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnQuitGameClicked();
    }
}
