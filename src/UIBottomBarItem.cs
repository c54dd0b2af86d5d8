/*
 * A bottom tab bar entry that switches between an active and an inactive look by changing its
 * sprite, its text colour (parsed from an HTML hex string) and whether its button can be clicked.
 * While enabled, each item listens to the static click event of UIBottomBarItemButton. The item
 * whose type matches the clicked type activates, and any other item that is currently active
 * deactivates. At Start the Games item begins active and every other item begins inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBottomBarItem :MonoBehaviour, IActiveable
{
    [SerializeField]
    private Sprite[] m_StateSprites;
    [SerializeField]
    private Image m_ItemImage;
    [SerializeField]
    private Text m_ItemText;
    [SerializeField]
    private UIBottomTabBarController.BottomBottomTypes m_ItemType;

    [SerializeField]
    private Button m_Button;

    private Color tempColor;

    public UIBottomTabBarController.BottomBottomTypes ItemType
    {
        get
        {
            return m_ItemType;
        }
    }

    private bool _isActive;

    private string _ActiveTextColor = "#8B0742FF";
    private string _DeActiveTextColor = "#999999FF";

    void OnEnable()
    {
        UIBottomBarItemButton.OnItemClicked += UIBottomBarItemButton_OnItemClicked;
    }

    void OnDisable()
    {
        UIBottomBarItemButton.OnItemClicked -= UIBottomBarItemButton_OnItemClicked;
    }

    void Start()
    {
        if (m_ItemType == UIBottomTabBarController.BottomBottomTypes.Games)
        {
            Activate();
        }
        else
        {
            DeActivate();
        }
    }

    public void Activate()
    {

        m_ItemImage.sprite = m_StateSprites[1];

        if (ColorUtility.TryParseHtmlString(_ActiveTextColor, out tempColor))
        {
            m_ItemText.color = tempColor;
        }

        _isActive = true;
        // The active tab's button is disabled, so clicking the current tab again does nothing.
        m_Button.interactable = false;
    }

    public void DeActivate()
    {
        m_ItemImage.sprite = m_StateSprites[0];

        if (ColorUtility.TryParseHtmlString(_DeActiveTextColor, out tempColor))
        {
            m_ItemText.color = tempColor;
        }

        _isActive = false;
        m_Button.interactable = true;

    }

    void UIBottomBarItemButton_OnItemClicked(UIBottomTabBarController.BottomBottomTypes type)
    {
        if (m_ItemType == type)
        {
            Activate();
        }
        else
        {
            // Only an item that is currently active resets, so inactive items skip writing the
            // same sprite and colour again.
            if(_isActive)
            DeActivate();
        }
    }
}
