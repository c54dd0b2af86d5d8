/*
 * Draws a player's global rank across games as a left-to-right chain of line items in a scroll
 * view and reports the best-ranked game. SetItems walks the games in order, spawns one item for
 * each starting time not yet seen and hands each item the previous rank to connect to. listingRank
 * persists across calls, so later calls only append, and ShowPeakNumber then raises OnPeakItemSet.
 */
using System;
using System.Collections.Generic;
using Rewarded_Runtime_Task;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressRankItem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ProgressItemPrefab;
    [SerializeField]
    private GameObject m_ScrollContent;
    [SerializeField]
    private ScrollRectNested m_ScrollRect;
    [SerializeField]
    private float m_itemSizeX = 150.0f;
    [SerializeField]
    private UIProgressGraphItem m_GraphItem;

    /// <summary>
    /// Drawn games keyed by starting time; its Count is also the slot index of the next item.
    /// </summary>
    private Dictionary<string, FirebaseGameInfo> listingRank = new Dictionary<string, FirebaseGameInfo>();

    public event System.Action<string> OnPeakItemSet = delegate { };

    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
    }

    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
    }

    private void Start()
    {
    }

    public void SetItems(List<FirebaseGameInfo> gameInfos)
    {
        // Lowered, then only the first letter raised: "GLOBAL RANK" becomes "Global rank".
        string graphName = I2.Loc.LocalizationManager.GetTranslation("UI_Rank").ToLower();
        graphName = FirstLetterToUpper(graphName);
        m_GraphItem.SetGraphName(graphName);

        int previousValue = -1;
        for (int i = 0; i < gameInfos.Count; i++)
        {
            if (string.IsNullOrEmpty(gameInfos[i].Game_Starting_Time))
            {
                continue;
            }

            // An already drawn game is skipped, but its rank becomes the previous value for the
            // next new game.
            if (listingRank.ContainsKey(gameInfos[i].Game_Starting_Time))
            {
                previousValue = listingRank[gameInfos[i].Game_Starting_Time].Player_Global_Rank;
                continue;
            }
            else
            {
                var playerRank = gameInfos[i].Player_Global_Rank;
                // The first item ever drawn gets -1 as its previous rank.
                if (listingRank.Count == 0)
                {
                    previousValue = playerRank;
                    CreateProgressItem(listingRank.Count, -1, playerRank, gameInfos[i].Game_Starting_Time,
                        gameInfos[i].Game_Type);
                }
                else
                {
                    CreateProgressItem(listingRank.Count, previousValue, playerRank, gameInfos[i].Game_Starting_Time,
                        gameInfos[i].Game_Type);
                    previousValue = playerRank;
                }
            }

            listingRank.Add(gameInfos[i].Game_Starting_Time, gameInfos[i]);
        }

        ShowPeakNumber();
    }

    private void ShowPeakNumber()
    {
        // Stays string.Empty when nothing has been drawn, and the event then receives that.
        string peakStartingTime = string.Empty;
        if (listingRank.Count > 0)
        {
            // Lower numbers are better ranks, so the peak is the minimum; ties keep the entry
            // enumerated first.
            var peakValue = int.MaxValue;
            foreach (var key in listingRank.Keys)
            {
                if (peakValue > listingRank[key].Player_Global_Rank)
                {
                    peakValue = listingRank[key].Player_Global_Rank;
                    peakStartingTime = listingRank[key].Game_Starting_Time;
                }
            }
        }

        OnPeakItemSet.Invoke(peakStartingTime);
    }

    private GameObject CreateProgressItem(int orderNumber, int previousRank, int rank, string startingTime, GameType gameType)
    {
        GameObject item = Instantiate(m_ProgressItemPrefab, m_ScrollContent.transform, true);
        // With the 150 default, orders 0, 1 and 2 land at x = 0, 150 and 300.
        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(m_itemSizeX * orderNumber, 0.0f);
        item.GetComponent<UIProgressLineItem>().SetGlobalRankLineItem(orderNumber, previousRank, rank, startingTime, GameItemsController.Instance.GetGameCategoryFromType(gameType));
        item.GetComponent<UIProgressLineItem>().SetParentListener(this);
        item.transform.localScale = new Vector3(1.0f, 1.0f);
        // Content stays one slot wider than the items: order 2 makes it 150 × 4 = 600 wide.
        m_ScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector2(m_itemSizeX * (orderNumber + 2), m_ScrollContent.GetComponent<RectTransform>().sizeDelta.y);
        // Scrolls to the right end so the newest item shows.
        m_ScrollRect.horizontalNormalizedPosition = 1.0f;
        return item;
    }

    private void FirebaseController_OnPremiumActive(bool isPremiumActivated)
    {
    }

    /// <summary>
    /// Null stays null; a string of length 0 or 1 is upper-cased whole, so "a" gives "A".
    /// </summary>
    private string FirstLetterToUpper(string str)
    {
        if (str == null) return null;

        if (str.Length > 1)
            return Char.ToUpper(str[0]) + str.Substring(1);

        return str.ToUpper();
    }
}
