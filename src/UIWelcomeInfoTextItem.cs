/*
 * Loads a localized info string when enabled. When ShowTextAnimation is called, it types that
 * string into the Text over three seconds with DOText.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIWelcomeInfoTextItem : MonoBehaviour {

    [SerializeField]
    private Text m_InfoText;

    private string _localizationKey = "UI_StartTest_InfoText";
    private string _localizedText = string.Empty;
    private float _animationDuration = 3f;

    private void OnEnable()
    {
        LoadLocalizeText();
    }

    private void LoadLocalizeText()
    {
        _localizedText = I2.Loc.LocalizationManager.GetTranslation(_localizationKey);
    }

    private void StartAnimation()
    {
        // Clearing first makes the typing start from an empty label; if the object was never
        // enabled, _localizedText is still empty and nothing appears.
        m_InfoText.text = string.Empty;

        m_InfoText.DOText(_localizedText, _animationDuration);
    }

    public void ShowTextAnimation()
    {
        StartAnimation();
    }
}
