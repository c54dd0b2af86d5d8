/*
 * Raises a static click event, then opens a market URL built from this application's identifier.
 */
using System;
using UnityEngine;

public class UIRateAppButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();

        string link = string.Format("market://details?id={0}", Application.identifier);

        Application.OpenURL(link);
    }
}
