/*
 * Raises a static how-to-play event after the base handler has run.
 */
using System;
using UnityEngine;

public class UIHowToPlayButton : UIButtonHelper
{
    public static event Action OnHowToPlayClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnHowToPlayClicked();
    }
}
