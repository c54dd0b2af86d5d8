/*
 * Handles a list of brain parts like UIBrainAnimationController but never checks premium status.
 * Parts can be animated by index or by category, shown at once without a fade, or reset for
 * another run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIContinueBrainAnimation : MonoBehaviour
{
    [SerializeField] private List<UIBrainPartItem> m_BrainPartItems;

    /// <summary>
    /// Only the upper bound is checked; an index past the end does nothing.
    /// </summary>
    public void StartBrainShowinAnimationOnSpecificPart(int partIndex, string txt)
    {
        if (partIndex < m_BrainPartItems.Count)
        {
            m_BrainPartItems[partIndex].StartFadeInAnimatio(txt);
        }
    }
    /// <summary>
    /// Category-to-part mapping: Memory 0, Arithmetic 1, Logic 2, Visual 3, and any other category
    /// 0.
    /// </summary>
    public void StartBrainShowinAnimationOnSpecificPart(GameCategories category, string txt)
    {
        int index = 0;
        switch(category)
        {
            case GameCategories.ArithmeticGame: 
                index = 1;
                break;
            case GameCategories.LogicGame: 
                index = 2;
                break;
            case GameCategories.MemoryGame:
                index = 0;
                break;
            case GameCategories.VisualGame:                             
                index = 3;
                break;
        }

        if (index < m_BrainPartItems.Count)
        {
            m_BrainPartItems[index].StartFadeInAnimatio(txt);
        }
    }


    /// <summary>
    /// Calls ShowWithoutAnimationItem on every part so the brain appears without a fade-in.
    /// </summary>
    public void ShowWithoutAnimationItems()
    {
        foreach(var item in m_BrainPartItems)
        {
            item.ShowWithoutAnimationItem();
        }
    }

    /// <summary>
    /// Calls GetReadyAnimationItems on every part so they can be animated again.
    /// </summary>
    public void ResetBrainItemAnimationStates()
    {
        foreach (var item in m_BrainPartItems)
        {
            item.GetReadyAnimationItems();
        }
    }
}
