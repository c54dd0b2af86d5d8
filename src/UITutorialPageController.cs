/*
 * Fills the tutorial page for one game. It sets the localized header, the game's description, and
 * the game's background sprite on both the sprite renderer and the pause image. Its canvas group
 * accepts input only at full alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UITutorialPageController : MonoBehaviour,ICanvasHolder 
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Text m_TutorialHeader;
    [SerializeField] private Text m_TutorialDesc;
    [SerializeField] private SpriteRenderer m_TutorialBackground;
    [SerializeField] private Image m_PauseBackgroundImage;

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

    public void SetTutorialPage(GameItem item)
    {
        m_TutorialHeader.text = I2.Loc.LocalizationManager.GetTranslation("UI_Tutorial");
        m_TutorialDesc.text = item.TutorialDescription;
        m_TutorialBackground.sprite = item.Background;
        m_PauseBackgroundImage.sprite = item.Background;
    }

    /// <summary>
    /// Looks up the game item for the type through GameItemsController, then fills the page through
    /// the GameItem overload.
    /// </summary>
    public void SetTutorialPage(GameType type)
    {
        var gameItem = GameItemsController.Instance.GetSpecificGameItem(type) ;
        
        SetTutorialPage(gameItem);
    }
}
