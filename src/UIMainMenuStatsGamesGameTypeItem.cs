/*
 * Builds a vertical stats section for one game category. Start sets the localized heading. SetItem
 * fetches the category's games, stacks one row per game below a 110-unit header and returns the
 * section height so the caller can lay out sections. UpdateValues then fills each row with the
 * game's icon, name, rank percentage and rank, so it relies on SetItem having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using I2.Loc;

public class UIMainMenuStatsGamesGameTypeItem : MonoBehaviour
{
    [SerializeField]
    private Text m_TypeName;

    [SerializeField]
    private GameCategories m_GameCategory;

    [SerializeField]
    private GameObject m_GameStateItemPrefab;

    private List<UIGameStatsGameItem> m_Games = new List<UIGameStatsGameItem>();

    private List<GameItem> m_GameItems = new List<GameItem>();

    private void Start()
    {
        // The localization key is "UI_" followed by the enum member's name.
        m_TypeName.text = LocalizationManager.GetTranslation("UI_" + m_GameCategory.ToString());
    }

    private void CreateGameItem(float offset)
    {
        var item = Instantiate(m_GameStateItemPrefab, transform);
        m_Games.Add(item.GetComponent<UIGameStatsGameItem>());

        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, offset);
    }

    public float SetItem()
    {
        m_GameItems = GameItemsController.Instance.GetGamesInGivenCategory(m_GameCategory);

        var itemHeight = m_GameStateItemPrefab.GetComponent<RectTransform>().rect.height;

        float headerHeight = 110;
        // Height is header plus one row height per game. For example, 4 games with 80-unit rows
        // give 110 + 320 = 430.
        float totalHeight = headerHeight + (m_GameItems.Count * m_GameStateItemPrefab.GetComponent<RectTransform>().rect.height);

        // Rows are built only when the fetched list has more games than existing rows, but the
        // height is returned either way.
        if (m_GameItems.Count > m_Games.Count)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(0,totalHeight);

            for (int i = 0; i < m_GameItems.Count; i++)
            {
                // Offsets grow downward from below the header, so with 80-unit rows, row 2 sits at
                // -160 - 110 = -270.
                CreateGameItem(-(i * itemHeight) - headerHeight);
            }
        }

        return totalHeight;
    }

    public void UpdateValues()
    {
        // Row i is filled from game i, so the game list must be at least as long as the row list.
        for (int i = 0; i < m_Games.Count; i++)
        {
            m_Games[i].SetItem(
                m_GameItems[i].GameStasIconSprite,
                m_GameItems[i].GameName,
                FirebaseController.Instance.GetPlayerRankPercentageAtGivenGameType(m_GameItems[i].GameCode),
                FirebaseController.Instance.GetPlayerRankAtGivenGameType(m_GameItems[i].GameCode));
        }
    }
}
