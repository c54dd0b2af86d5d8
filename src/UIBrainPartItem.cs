/*
 * Runs a staged reveal animation for one UI element using DOTween. GetReadyAnimationItems runs on
 * every enable and hides the skill icon and label, makes the part image transparent, empties the
 * arrow fill and clears the amount text. A fade-in call then starts a chain: the part image fades
 * in after m_StartDelay, its completion fills the arrow over half a second, and that completion
 * pops in the skill icon and shows the label. ShowWithoutAnimationItem jumps straight to the
 * finished state without the chain.
 */
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

public class UIBrainPartItem : MonoBehaviour
{
    [SerializeField]
    private Image m_PartItemImage;
    [SerializeField]
    private Image m_ArrowImage;
    [SerializeField]
    private Image m_SkillImage;

    [SerializeField]
    private Text m_ItemText;
    [SerializeField]
    private Text m_ItemAmounText;

    [SerializeField]
    private float m_StartDelay;
    [SerializeField]
    private float m_FadeDuration;

    private float _fillDuration = 0.5f;

    [SerializeField]
    private Vector3 m_PunchScale;

    void OnEnable()
    {
        GetReadyAnimationItems();
    }

    public void GetReadyAnimationItems()
    {
        if (m_SkillImage != null)
        {
            m_SkillImage.gameObject.SetActive(false);
        }

        if (m_ItemText != null)
        {
            m_ItemText.gameObject.SetActive(false);
        }

        if (m_PartItemImage != null)
        {
            // A zero-duration tween sets the value without a visible animation, and the same
            // pattern is used for the arrow fill.
            m_PartItemImage.DOFade(0f, 0f);
        }

        if (m_ArrowImage != null)
        {
            m_ArrowImage.DOFillAmount(0f, 0f);
        }

        if (m_ItemAmounText != null)
        {
            m_ItemAmounText.text = string.Empty;
        }
    }

    public void ShowWithoutAnimationItem()
    {
        if (m_SkillImage != null)
        {
            m_SkillImage.gameObject.SetActive(true);
        }

        if (m_ItemText != null)
        {
            m_ItemText.gameObject.SetActive(true);
        }

        if (m_PartItemImage != null)
        {
            m_PartItemImage.DOFade(1f, 0f);
        }

        if (m_ArrowImage != null)
        {
            m_ArrowImage.DOFillAmount(1f, 0f);
        }
    }

    public void StartFadeInAnimatio(string itemText = "")
    {
        // Null or empty text keeps the current amount text, which GetReadyAnimationItems has
        // already cleared.
        if (!string.IsNullOrEmpty(itemText))
        {
            m_ItemAmounText.text = itemText;
        }
        m_PartItemImage.DOFade(1f, m_FadeDuration)
                        .SetDelay(m_StartDelay)
                        .OnComplete(OnPartItemCompleted);
    }

    public void StartFadeInAnimatioPremiumNeeded()
    {
        // Unlike StartFadeInAnimatio, this always shows "--" as the amount.
        m_ItemAmounText.text = "--";
        if (m_PartItemImage != null)
            m_PartItemImage.DOFade(1f, m_FadeDuration)
                        .SetDelay(m_StartDelay)
                        .OnComplete(OnPartItemCompleted);
    }

    void OnPartItemCompleted()
    {
        if (m_ArrowImage != null)
        {
            m_ArrowImage.DOFillAmount(1f, _fillDuration)
                    .OnComplete(OnArrowFillCompleted);
        }
    }

    void OnArrowFillCompleted()
    {
        if (m_SkillImage != null)
        {
            m_SkillImage.gameObject.SetActive(true);
            // A punch of 10 vibrations with elasticity 1 over 0.2 seconds, after which the scale
            // returns to its starting value.
            m_SkillImage.transform.DOPunchScale(m_PunchScale, 0.2f, 10, 1f);

        }

        // The label appears only after the arrow fill finishes, so it comes in about half a second
        // after the part image.
        m_ItemText.gameObject.SetActive(true);
    }
}
