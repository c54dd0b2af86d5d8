/*
 * Entry page panel that replays its brain animation each time it becomes fully visible.
 */
using UnityEngine;

public class UIEntryPageController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private UIBrainAnimationController m_BrainAnimationController;
    [SerializeField] private CanvasGroup m_CanvasGroup;

    /// <summary>
    /// Plays the animation once when the scene starts.
    /// </summary>
    private void Start() 
    {
        m_BrainAnimationController.StartBrainShowinAnimation();
    }

    private void Update() 
    {
        
    }

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        // Reaching full opacity resets the brain parts before starting them, so each showing of
        // the page plays the animation from the beginning.
        if (f >= 1)
        {
            m_BrainAnimationController.ResetBrainItemAnimationStates();
            m_BrainAnimationController.StartBrainShowinAnimation();
            
            m_CanvasGroup.blocksRaycasts        = true;
            m_CanvasGroup.interactable          = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts        = false;
            m_CanvasGroup.interactable          = false;
        }
    }
}
