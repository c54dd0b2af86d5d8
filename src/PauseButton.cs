/*
 * After the base click handling runs, raises a static event that announces the pause.
 */
using System;
using UnityEngine;

public class PauseButton : UIButtonHelper
{
    public static event Action OnPauseButtonClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnPauseButtonClicked();
    }
}
