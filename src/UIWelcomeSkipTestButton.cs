using System;
using UnityEngine;

/// <summary>
/// After the shared click event, raises this class's static OnItemClicked, which every instance
/// shares.
/// </summary>
public class UIWelcomeSkipTestButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
    }
}
