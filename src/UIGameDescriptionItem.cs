/*
 * Shows the details of one game: its name, category name, tutorial description, landscape image,
 * and the premium info image of its category. That info image comes from the entry
 * GameCategoriesController returns for the item's category.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameDescriptionItem : MonoBehaviour
{
    [SerializeField]
    private Text m_GameNameText;
    [SerializeField]
    private Text m_GameCategoryText;
    [SerializeField]
    private Text m_GameCategoryDescText;

    [SerializeField]
    private Image m_GameLandscapeImage;
    [SerializeField]
    private Image m_CategoryInfoImage;


    private GameItem m_CurrentItem;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetGameItem(GameItem item)
    {
        m_CurrentItem = item;
        var categoryItem = GameCategoriesController.Instance.GetSpecificGameCategoryItem(item.Category);
        m_GameNameText.text = item.GameName;
        m_GameCategoryText.text = item.GameCategoryName;
        m_GameCategoryDescText.text = item.TutorialDescription;
        m_GameLandscapeImage.sprite = item.Landscape;
        m_CategoryInfoImage.sprite = categoryItem.PremiumGameTypeInfoImage;
    }

}
