/*
 * Raises a static event, then shares the server-provided link as text through NatShare. The
 * completion callback only logs.
 */
using System;
using UnityEngine;
using NatShareU;

public class UIShareAppButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();

        NatShare.ShareText(FirebaseController.Instance.StaticValues.ShareLink, HandleShareCallback);
    }

    void HandleShareCallback()
    {
        Debug.Log("Share complited");
    }
}
