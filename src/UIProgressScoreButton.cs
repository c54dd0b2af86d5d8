/*
 * Forms a two-tab toggle with UIProgressRankButton and mirrors its logic, but this tab starts
 * active. While enabled, it listens for the rank tab's click and switches itself to inactive, and
 * its own click raises its event and shows it as active. The active tab is non-interactable, so
 * only the other tab can be clicked. Active uses white text, m_ActiveFont and a maximum size of 50
 * by default, and inactive uses grey "#666666" text, m_DeActiveFont and 38.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressScoreButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    [SerializeField]
    private Text m_MainText;
    [SerializeField]
    private Font m_ActiveFont;
    [SerializeField]
    private Font m_DeActiveFont;

    [SerializeField]
    private int m_ActiveMaxFontSize = 50;
    [SerializeField]
    private int m_DeActiveMaxFontSize = 38;

    string greyColorCode = "#666666";
    Color inactiveColor = Color.white;

    public override void OnEnable()
    {
        base.OnEnable();
        UIProgressRankButton.OnItemClicked += UIProgressRankButton_OnItemClicked;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        UIProgressRankButton.OnItemClicked -= UIProgressRankButton_OnItemClicked;
    }

    void Start()
    {
        // Starts active, which pairs with the rank tab starting inactive, so exactly one tab
        // begins selected.
        ShowAsActive();
    }

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked();
        ShowAsActive();
    }

    void ShowAsActive()
    {
        _button.interactable = false;
        m_MainText.color = Color.white;
        m_MainText.resizeTextMaxSize = m_ActiveMaxFontSize;
        m_MainText.font = m_ActiveFont;
    }

    void ShowAsDeActive()
    {
        _button.interactable = true;

        ColorUtility.TryParseHtmlString(greyColorCode, out inactiveColor);
        m_MainText.color = inactiveColor;
        m_MainText.resizeTextMaxSize = m_DeActiveMaxFontSize;
        m_MainText.font = m_DeActiveFont;
    }

    /// <summary>
    /// The rank tab was chosen, so this one becomes clickable again in the inactive style.
    /// </summary>
    private void UIProgressRankButton_OnItemClicked()
    {
        ShowAsDeActive();
    }
}
