/*
 * Shows or hides the in-game HUD canvas group, turning input on only at full alpha; the pause
 * button hides with the page and shows again only through ShowGameHUD.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayMenuController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private GameObject m_PauseButton;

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
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
            // Hiding the page also hides the pause button, so callers must call ShowGameHUD after
            // showing it again.
            HideGameHUD();
        }
    }

    public void ShowGameHUD()
    {
        m_PauseButton.SetActive(true);
    }

    private void HideGameHUD()
    {
        m_PauseButton.SetActive(false);
    }
}
