/*
 * Plots end scores across games as a horizontal chain of line items in a scroll view and reports
 * the highest-scoring game. SetItems visits the games in order, skips those without a starting
 * time and spawns one item for each new starting time, with the previous score as its link.
 * listingScores keeps its entries between calls, so repeated calls only add new games, and
 * ShowPeakNumber finishes by raising OnPeakItemSet.
 */
using System;
using System.Collections.Generic;
using Rewarded_Runtime_Task;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressScoreItem : MonoBehaviour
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
    /// Every game drawn so far, keyed by Game_Starting_Time; Count gives the next item's slot.
    /// </summary>
    private Dictionary<string, FirebaseGameInfo> listingScores = new Dictionary<string, FirebaseGameInfo>();

    public event System.Action<string> OnPeakItemSet = delegate {  };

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
        // For example, "SCORE" is lowered to "score" and shown as "Score".
        string graphName = I2.Loc.LocalizationManager.GetTranslation("UI_Score").ToLower();
        graphName = FirstLetterToUpper(graphName);
        m_GraphItem.SetGraphName(graphName);

        int previousValue = -1;

        for (int i = 0; i < gameInfos.Count; i++)
        {
            if (string.IsNullOrEmpty(gameInfos[i].Game_Starting_Time))
            {
                continue;
            }

            // A repeated starting time draws nothing but sets previousValue to that game's score,
            // so the next new item links back to it.
            if (listingScores.ContainsKey(gameInfos[i].Game_Starting_Time))
            {
                previousValue = listingScores[gameInfos[i].Game_Starting_Time].EndScore;
                continue;
            }
            else
            {
                int endScore = gameInfos[i].EndScore;
                // Only the first item drawn gets -1 for its previous score.
                if (listingScores.Count == 0)
                {
                    previousValue = endScore;
                    CreateProgressItem(listingScores.Count, -1, endScore, gameInfos[i].Game_Starting_Time);
                }
                else
                {
                    CreateProgressItem(listingScores.Count, previousValue, endScore, gameInfos[i].Game_Starting_Time);
                    previousValue = endScore;
                }
            }

            listingScores.Add(gameInfos[i].Game_Starting_Time, gameInfos[i]);
        }
        
        ShowPeakNumber();
    }

    /// <summary>
    /// Displays the peak number from the information gathered from graph
    /// </summary>
    private void ShowPeakNumber()
    {
        string peakStartingTime = string.Empty;
        if (listingScores.Count > 0)
        {
            // The peak is the largest EndScore, searched from -1. If every score is -1 or lower,
            // the event receives string.Empty, and ties keep the entry enumerated first.
            var peakValue = -1;
            foreach (var key in listingScores.Keys)
            {
                if (peakValue < listingScores[key].EndScore)
                {
                    peakValue = listingScores[key].EndScore;
                    peakStartingTime = listingScores[key].Game_Starting_Time;
                }
            }
        }

        OnPeakItemSet.Invoke(peakStartingTime);
    }

    private GameObject CreateProgressItem(int orderNumber, int previousScore, int score, string startingTime)
    {
        GameObject item = Instantiate(m_ProgressItemPrefab, m_ScrollContent.transform, true);
        // Slot order × m_itemSizeX, so order 3 at the 150 default lands at x = 450.
        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(m_itemSizeX * orderNumber, 0.0f);
        item.GetComponent<UIProgressLineItem>().SetProgressLineItem(orderNumber, previousScore, score, startingTime);
        item.GetComponent<UIProgressLineItem>().SetParentListener(this);
        item.transform.localScale = new Vector3(1.0f, 1.0f);
        // Width reaches one slot past the last item: 150 × (3 + 2) = 750 for order 3. The view
        // then jumps to the right end.
        m_ScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector2(m_itemSizeX * (orderNumber + 2), m_ScrollContent.GetComponent<RectTransform>().sizeDelta.y);
        m_ScrollRect.horizontalNormalizedPosition = 1.0f;
        return item;
    }

    private void FirebaseController_OnPremiumActive(bool isPremiumActivated)
    {
    }

    /// <summary>
    /// Returns null for null and upper-cases a string of length 0 or 1 whole.
    /// </summary>
    private string FirstLetterToUpper(string str)
    {
        if (str == null) return null;

        if (str.Length > 1)
            return Char.ToUpper(str[0]) + str.Substring(1);

        return str.ToUpper();
    }
}
