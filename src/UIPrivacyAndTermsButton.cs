/*
 * Raises a static event, then opens the privacy link taken from the server-provided static values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPrivacyAndTermsButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();

        Application.OpenURL(FirebaseController.Instance.StaticValues.PrivacyLink);
    }
}
