/*
 * Raises a static event carrying the serialized tab type, so one listener can tell which
 * bottom-bar item was clicked.
 */
using System;
using UnityEngine;

public class UIBottomBarItemButton: UIButtonHelper
{
    [SerializeField]
    private UIBottomTabBarController.BottomBottomTypes itemType;

    public static event Action<UIBottomTabBarController.BottomBottomTypes> OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked(itemType);
    }
}
