/*
 * Swaps two texts between an active and an inactive color to follow a press. ToggleTextColors
 * lights them and sets both flags, pointer exit dims them while pressed, and pointer enter
 * relights them. A click or the end of a drag clears the flags and dims the texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseButtonColorModifier : MonoBehaviour
{
    [SerializeField]
    private Text m_SideText;
    [SerializeField]
    private Text m_MainText;
    [SerializeField]
    private Color m_InActiveColor;
    [SerializeField]
    private Color m_ActiveColor;

    /// <summary>
    /// Both flags are set and cleared together, so either one alone tells whether a press is in
    /// progress.
    /// </summary>
    private bool m_Istoggeled = false;
    private bool m_HasPressed;

    public void ToggleTextColors()
    {
        SetActiveColors();

        m_Istoggeled = true;
        m_HasPressed = true;
    }

    public void SetActiveColors()
    {
        // Either text may be unassigned; a null one is skipped.
        if (m_MainText != null)
        {
            m_MainText.color = m_ActiveColor;
        }
        if (m_SideText != null)
        {
            m_SideText.color = m_ActiveColor;
        }
    }

    public void SetInActiveColors()
    {
        if (m_MainText != null)
        {
            m_MainText.color = m_InActiveColor;
        }
        if (m_SideText != null)
        {
            m_SideText.color = m_InActiveColor;
        }
    }

    public void OnPointerExit()
    {
        if (m_Istoggeled)
        {
            SetInActiveColors();
        }
    }

    public void OnPointerEnter()
    {
        if (m_HasPressed)
        {
            SetActiveColors();
        }
    }

    public void OnEndDrag()
    {
        ResetItem();
    }

    public void OnPointerClicked()
    {
        ResetItem();
    }

    private void ResetItem()
    {
        m_Istoggeled = false;
        m_HasPressed = false;
        SetInActiveColors();
    }
}
