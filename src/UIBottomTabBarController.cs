/*
 * Bottom tab bar. Its CanvasGroup controls visibility and input, and SetActiveBottomItem
 * highlights the tab of one type.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBottomTabBarController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private List<UIBottomBarItem> m_BottomBarItems;

    /// <summary>
    /// Activates each item whose ItemType matches and deactivates every other item; a type that no
    /// item has leaves all tabs deactivated.
    /// </summary>
    public void SetActiveBottomItem(BottomBottomTypes type)
    {
        foreach (var item in m_BottomBarItems)
        {
            if(item.ItemType == type)
                item.Activate();
            else
                item.DeActivate();
        }
    }


    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
            m_CanvasGroup.blocksRaycasts        = true;
            m_CanvasGroup.interactable          = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts        = false;
            m_CanvasGroup.interactable          = false;
        }
    }

    /// <summary>
    /// The four tab values that each item's ItemType is compared against.
    /// </summary>
    public enum BottomBottomTypes 
    { 
        Workout     = 0,
        Games       = 1,
        Stats       = 2,
        More        = 3,
    }
}
