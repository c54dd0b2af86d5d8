/*
 * After the base click handling runs, raises the static replay event.
 */
using System;
using UnityEngine;

public class UIReplayGameButton : UIButtonHelper
{
    public static event Action OnReplayClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnReplayClicked();
    }
}
