/*
 * Acts as one tab of a stats top bar. The active tab gets the active color, font and larger
 * maximum font size, and its button is disabled; the other tabs get the inactive ones. Start
 * activates only the SCORE tab, and clicks arrive through a static event carrying the clicked
 * tab's type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatsTopBarItem : MonoBehaviour, IActiveable
{
    [SerializeField] 
    private Image m_ItemImage;
    [SerializeField] 
    private Text m_ItemText;
    [SerializeField] 
    private UIMainMenuStatsController.StatsMenuTypes m_ItemType;
    [SerializeField] 
    private Button m_Button;
    [SerializeField] 
    private int m_ActiveMaxFontSize = 50;
    [SerializeField] 
    private int m_DeActiveMaxFontSize = 38;
    [SerializeField]
    private Font m_ActiveFont;
    [SerializeField]
    private Font m_DeActiveFont;

    /// <summary>
    /// Scratch target for color parsing; on a failed parse the text keeps its color.
    /// </summary>
    private Color tempColor;

    /// <summary>
    /// Hex colors parsed on each Activate or DeActivate call.
    /// </summary>
    private string _ActiveTextColor = "#FFFFFF";
    private string _DeActiveTextColor = "#666666";
    
    private bool _isActive;

    private void OnEnable()
    {
        UIStatsTopBarItemButton.OnItemClicked += UIStatsTopBarItemButton_OnItemClicked;
    }

    private void OnDisable()
    {
        UIStatsTopBarItemButton.OnItemClicked -= UIStatsTopBarItemButton_OnItemClicked;
    }

    private void Start()
    {
        if (m_ItemType == UIMainMenuStatsController.StatsMenuTypes.SCORE)
        {
            this.Activate();
        }
        else
        {
            this.DeActivate();
        }
    }

    public void Activate()
    {
        if (ColorUtility.TryParseHtmlString(_ActiveTextColor, out tempColor))
        {
            m_ItemText.color = tempColor;
        }

        _isActive = true;
        // The active tab cannot be clicked again.
        m_Button.interactable = false;
        m_ItemText.resizeTextMaxSize = m_ActiveMaxFontSize;
        m_ItemText.font = m_ActiveFont;
    }
    
    public void DeActivate()
    {
        if (ColorUtility.TryParseHtmlString(_DeActiveTextColor, out tempColor))
        {
            m_ItemText.color = tempColor;
        }
        
        _isActive = false;
        m_Button.interactable = true;
        m_ItemText.resizeTextMaxSize = m_DeActiveMaxFontSize;
        m_ItemText.font = m_DeActiveFont;
    }

    private void UIStatsTopBarItemButton_OnItemClicked(UIMainMenuStatsController.StatsMenuTypes type)
    {
        // The matching tab activates. Other tabs deactivate only if they are currently active, so
        // inactive tabs are left untouched.
        if (m_ItemType == type)
        {
            this.Activate();
        }
        else if(_isActive)
        {
            this.DeActivate();
        }
    }
}
