/*
 * A card for a free game that shows its name, short description, category badge and tutorial
 * image. The GameItem passed to SetGameItem is kept, so that a click can raise the static
 * OnGameItemSelected event with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFreeGameItem : MonoBehaviour
{

    [SerializeField]
    private Text m_GameHeaderText;
    [SerializeField]
    private Text m_GameDescText;

    [SerializeField]
    private Image m_GameTypeBackgroundImage;
    [SerializeField]
    private Image m_GameBackgroundImage;

    /// <summary>
    /// Starts with an empty delegate so it can be invoked safely when nothing has subscribed.
    /// </summary>
    public static event System.Action<GameItem> OnGameItemSelected = delegate { };

    private GameItem m_CurrentGameItem;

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
        m_CurrentGameItem = item;
        m_GameHeaderText.text = item.GameName;
        m_GameDescText.text = item.ShortDescription;
        // The badge image comes from the category entry that GameCategoriesController returns for
        // the item's category.
        m_GameTypeBackgroundImage.sprite = GameCategoriesController.Instance.GetSpecificGameCategoryItem(item.Category).FreeGameTypeInfoImage;
        m_GameBackgroundImage.sprite = item.Tutorial;
    }

    public void OnGameItemClicked()
    {
        OnGameItemSelected(m_CurrentGameItem);
    }

}
