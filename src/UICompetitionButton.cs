/*
 * After the base click handling, raises the static competition event.
 */
using System;
using UnityEngine;

public class UICompetitionButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }
}
