/*
 * Drives one skill card on the login page. On enable, the card takes its sprite and localized name
 * from its enum type and resets to a hidden state. StartAnimation runs a chain of steps: the image
 * scales from zero to one (0.3 s), then the skill mask fills from 0.1 to 1 (0.4 s), then, after
 * 0.2 s, the check mark fills (0.2 s), about 1.1 s in all. Each step is started from the previous
 * step's OnComplete, so killing the tweens in ResetAnimation stops the rest of the chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UILoginPageSkillItem : MonoBehaviour {

    private enum SkillTypes
    {
        Memory,
        Arithmetic,
        Visual,
        Logic
    }
    [SerializeField]
    private List<Sprite> m_SkillItemSprites;
    [SerializeField]
    private SkillTypes m_ItemType;
    [SerializeField]
    private Image m_ItemImage;
    [SerializeField]
    private Text m_ItemName;
    [SerializeField]
    private Image m_SkillAreaMask;
    [SerializeField]
    private Image m_CheckMarkMask;

    private float m_ImageScaleTime = 0.3f;
    private float m_SkillMaskTime = 0.4f;
    private float m_CheckMarkTime = 0.2f;
    private float m_CheckMarkDelayTime = 0.2f;

    private void OnEnable()
    {
        InitItem();
    }

    private void InitItem()
    {
        // The sprite list must follow the enum order (Memory 0, Arithmetic 1, Visual 2, Logic 3)
        // and hold at least four entries.
        m_ItemImage.sprite = m_SkillItemSprites[(int)m_ItemType];
        // For Memory the key is "UI_MemorySkills".
        m_ItemName.text = I2.Loc.LocalizationManager.GetTranslation("UI_" + m_ItemType.ToString() + "Skills");
        ResetAnimation();
    }

    public void StartAnimation()
    {
        m_ItemImage.transform.DOScale(Vector2.one, m_ImageScaleTime).OnComplete(OnImageScaleComplete);
    }

    public void ResetAnimation()
    {
        m_ItemImage.transform.DOKill();
        m_SkillAreaMask.DOKill();
        m_CheckMarkMask.DOKill();
        m_ItemImage.transform.localScale = Vector2.zero;
        m_SkillAreaMask.fillAmount = 0;
        m_CheckMarkMask.fillAmount = 0;
    }

    private void OnImageScaleComplete()
    {
        // Starting at 0.1 makes part of the area visible as soon as the fill begins.
        m_SkillAreaMask.fillAmount = 0.1f;
        m_SkillAreaMask.DOFillAmount(1, m_SkillMaskTime).OnComplete(OnSkillAreaFillComplete);
    }

    private void OnSkillAreaFillComplete()
    {
        m_CheckMarkMask.DOFillAmount(1, m_CheckMarkTime).SetDelay(m_CheckMarkDelayTime);
    }
}
