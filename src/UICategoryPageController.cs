/*
 * Category page panel: a CanvasGroup for visibility and input, plus a brain animation that
 * highlights the area of one game category.
 */
using UnityEngine;

public class UICategoryPageController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private UIBrainAnimationController m_BrainAnimationController;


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
    /// Uses the category overload, so the highlighted part follows its category-to-index mapping
    /// and plays whatever the user's premium status.
    /// </summary>
    public void StartSpecificAreaAnim(GameCategories category, string txt)
    {
        m_BrainAnimationController.StartBrainShowinAnimationOnSpecificPartForPremium(category, txt);
    }
    /// <summary>
    /// Resets the brain parts so that a later StartSpecificAreaAnim plays from the beginning.
    /// </summary>
    public void ResetAnimationsStates()
    {
        m_BrainAnimationController.ResetBrainItemAnimationStates();
    }
}
