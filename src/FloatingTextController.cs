using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line of text over the game area, e.g. "tap to continue", shown by its localization term.
/// </summary>
public class FloatingTextController : MonoBehaviour
{
    public static FloatingTextController instance;

    [SerializeField] private Text m_MessageText;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        m_MessageText.enabled = false;
    }

    public void ShowMessage(string term)
    {
        m_MessageText.text = LocalizationManager.GetTranslation(term);
        m_MessageText.enabled = true;
    }

    public void HideMessage()
    {
        m_MessageText.enabled = false;
    }
}
