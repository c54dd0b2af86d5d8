/*
 * Stats top-bar button: after the shared click event, it raises OnItemClicked with the
 * StatsMenuTypes value set in the inspector.
 */
using System;
using UnityEngine;

public class UIStatsTopBarItemButton : UIButtonHelper
{
    [SerializeField]
    private UIMainMenuStatsController.StatsMenuTypes m_ItemType;

    public static event Action<UIMainMenuStatsController.StatsMenuTypes> OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked(m_ItemType);
    }
}
