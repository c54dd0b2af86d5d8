/*
 * Popup holding a list of statistics member items. Showing it at full opacity fills every item
 * through SetFacebookFriends and enables input.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFacebookSharePopupController : MonoBehaviour, ICanvasHolder
{

    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private List<UIFacebookStatisticsMemberItem> m_FacebookStatisticsMembers;


    private void Start() 
    {
        
    }

    private void Update() 
    {
        
    }

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
            // Items are refilled every time the popup reaches alpha 1, before input is turned on.
            SetFacebookFriends();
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
    /// Calls SetItem on every member item with the same fixed arguments; with an empty list nothing
    /// changes.
    /// </summary>
    public void SetFacebookFriends()
    {
        foreach(var member in m_FacebookStatisticsMembers)
        {
            member.SetItem("test tsst", 1000, 1,null);
        }
    }
}
