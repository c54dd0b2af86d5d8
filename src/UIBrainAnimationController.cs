/*
 * Plays fade-in animations on a serialized list of brain part items: all parts at once, or one
 * part chosen by index or by game category.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBrainAnimationController :  MonoBehaviour
{
    [SerializeField] private List<UIBrainPartItem> m_BrainPartItems;


    /// <summary>
    /// Indexes at or beyond the list size are ignored. Premium users get the text animation; other
    /// users get the premium-needed variant.
    /// </summary>
    public void StartBrainShowinAnimationOnSpecificPart(int partIndex, string txt)
    {
        if (partIndex < m_BrainPartItems.Count)
        {
            if(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser) 
                m_BrainPartItems[partIndex].StartFadeInAnimatio(txt);
            else
                m_BrainPartItems[partIndex].StartFadeInAnimatioPremiumNeeded();
        }
    }
    /// <summary>
    /// Maps the category to a part index: Memory 0, Arithmetic 1, Logic 2, Visual 3, and any other
    /// category 0. Unlike the index overload, this path skips the premium check and always plays
    /// the text animation.
    /// </summary>
    public void StartBrainShowinAnimationOnSpecificPartForPremium(GameCategories category, string txt)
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
    /// Starts the plain fade-in on every part, with no caption text supplied.
    /// </summary>
    public void StartBrainShowinAnimation()
    {
        foreach (var brainItem in m_BrainPartItems)
        {
            brainItem.StartFadeInAnimatio(string.Empty);
        }
    }
    
    /// <summary>
    /// Calls GetReadyAnimationItems on every part. The entry page calls this before
    /// StartBrainShowinAnimation so the animation replays from its initial state.
    /// </summary>
    public void ResetBrainItemAnimationStates()
    {
        foreach(var item in m_BrainPartItems)
        {
            item.GetReadyAnimationItems();
        }
    }
}
