/*
 * Holds the pause menu's canvas group and shows or hides it through ChangeAlpha, where only an
 * alpha of 1 or more turns on raycast blocking and interaction.
 */
using UnityEngine;

public class UIPauseMenuController : MonoBehaviour, ICanvasHolder
{
    #region Variables
    [SerializeField] private CanvasGroup m_CanvasGroup;
    #endregion

    #region Unity Functions

    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
    #endregion

    #region Public Functions

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }
    #endregion

    #region Private Functions
    #endregion
}
