/*
 * Builds a horizontal row of game cards for one category chosen in the inspector. On Start it
 * looks up the category data and its games, creates one card prefab per game from left to right,
 * widens the parent to fit them, and then fills in the category name and each card's game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameTypeAreaItem : MonoBehaviour
{
    [SerializeField]
    private GameCategories m_ItemCategory;

    [SerializeField]
    private Text m_CategoryNameText;

    [SerializeField]
    private GameObject m_GameItemPrefab;

    [SerializeField]
    private RectTransform m_CreatedGameParent;

    /// <summary>
    /// Left margin before the first card, in the parent's layout units.
    /// </summary>
    private float initialSpace = 50;

    private GameCategoryItem m_CategoryItem;

    private List<GameItem> m_CategoryGames;
    private List<UIGameItem> m_UIGameItems = new List<UIGameItem>();


    private void Start()
    {
        m_CategoryItem = GameCategoriesController.Instance.GetSpecificGameCategoryItem(m_ItemCategory);
        m_CategoryGames = GameItemsController.Instance.GetGamesInGivenCategory(m_ItemCategory);

        SetCategoryGameItems();
        UpdateValues();
    }

    private void CreateGameItem(float offset)
    {
        var item = Instantiate(m_GameItemPrefab, m_CreatedGameParent);
        m_UIGameItems.Add(item.GetComponent<UIGameItem>());

        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(initialSpace + offset, 0);
    }

    private void SetCategoryGameItems()
    {
        var spaceBetweenItems = 50f;
        // Horizontal step per card is the prefab width plus a 50-unit gap. For example, width 200
        // gives a step of 250, so three games need a parent width of 750 + 50 = 800, with cards at
        // x 50, 300 and 550.
        float itemWidth = m_GameItemPrefab.GetComponent<RectTransform>().rect.width + spaceBetweenItems;

        float sizeDelta = (itemWidth * m_CategoryGames.Count) + this.initialSpace;

        // Cards are created only when there are more games than existing cards. A single call from
        // Start therefore creates one card per game.
        if (m_CategoryGames.Count > m_UIGameItems.Count)
        {
            m_CreatedGameParent.sizeDelta = new Vector2(sizeDelta, 0);

            for (int i = 0; i < m_CategoryGames.Count; i++)
            {
                CreateGameItem((itemWidth * i));
            }
        }
    }

    private void UpdateValues()
    {
        m_CategoryNameText.text = m_CategoryItem.CategoryName;
        // Card i is paired with game i, so the game list must be at least as long as the card
        // list.
        for (int i = 0; i < m_UIGameItems.Count; i++)
        {
            m_UIGameItems[i].SetGameItem(m_CategoryGames[i]);
        }
    }
}
