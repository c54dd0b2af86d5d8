/*
 * Lays out the games menu each time it is fully shown by stacking the game rects in the scroll
 * content and sizing that content to fit. Premium users get a layout that starts lower and hides
 * the free-games and get-premium parts. Non-premium users get a 1000-unit top area and a brain
 * animation of their adjustment scores. A premium activation event switches the layout while the
 * page is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGamesController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private RectTransform m_FreeGamesPart;
    [SerializeField] private RectTransform m_GetPremiumButtonPart;
    [SerializeField] private RectTransform m_PremiumCompetitionRect;

    [SerializeField] private RectTransform m_ScrollContentRect;
    [SerializeField] private List<RectTransform> m_GamesRects;

    [SerializeField] private List<UIFreeGameItem> m_FreeGameItems;

    [SerializeField] private UIContinueBrainAnimation m_ContinueBrainAnimation;

    /// <summary>
    /// These are vertical offsets in anchored-position units, used by both layout methods.
    /// </summary>
    private float _premiumAreaHieght = 1000;
    private float spaceBetweenGames = 60;
    private float bottomSpace = 200;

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
        // Assumes GameItemsController.Instance.FreeGames has at least as many entries as
        // m_FreeGameItems.
        for (int i = 0; i < m_FreeGameItems.Count; i++)
        {
            m_FreeGameItems[i].SetGameItem(GameItemsController.Instance.FreeGames[i]);
        }
    }

    private void CheckAdjustmetLevelChanges()
    {
        bool isLastAdjustmentChanged = false;
        // RecoverLatest reports through the ref flag whether the latest adjustment changed; if it
        // did, each category score animates in, and otherwise the items show without animation.
        FirebaseController.Instance.Current_Player.m_AdjustmentScoreController.RecoverLatest(ref isLastAdjustmentChanged);

        if(isLastAdjustmentChanged)
        {
            m_ContinueBrainAnimation.ResetBrainItemAnimationStates();
            foreach(AdjustmentScore adjustmentScore in FirebaseController.Instance.Current_Player.m_AdjustmentScoreController.Scores.adjustmentScores)
            {
                m_ContinueBrainAnimation.StartBrainShowinAnimationOnSpecificPart(adjustmentScore.gameCategory, adjustmentScore.score.ToString());
            }
        }
        else
        {
            m_ContinueBrainAnimation.ShowWithoutAnimationItems();
        }
    }

    /// <summary>
    /// The offset uses each rect's own height times its index, so the layout assumes equal heights.
    /// With three 300-unit rects, rect 2 sits at -(360*2)-550 = -1270, and the content height is
    /// 3*360 + 550 + 200 = 1830.
    /// </summary>
    private void ShowPremiumUserScreen()
    {
        m_FreeGamesPart.gameObject.SetActive(false);
        m_GetPremiumButtonPart.gameObject.SetActive(false);
        m_PremiumCompetitionRect.gameObject.SetActive(true);

        float totalLength = 0;

        float screenDownSpace = 550;

        for(int i=0;i<m_GamesRects.Count;i++)
        {
            totalLength += m_GamesRects[i].sizeDelta.y + spaceBetweenGames;
            m_GamesRects[i].anchoredPosition = new Vector2(m_GamesRects[i].anchoredPosition.x, -((m_GamesRects[i].sizeDelta.y+ spaceBetweenGames)*i)- screenDownSpace);
        }
        totalLength += screenDownSpace + bottomSpace;

        m_ScrollContentRect.sizeDelta = new Vector2(m_ScrollContentRect.sizeDelta.x, totalLength);
    }

    /// <summary>
    /// Like the premium layout but offset by 1000, so three 300-unit rects give a content height of
    /// 1000 + 1080 + 200 = 2280.
    /// </summary>
    private void ShowNonPremiumUserScreen()
    {
        m_FreeGamesPart.gameObject.SetActive(true);
        m_GetPremiumButtonPart.gameObject.SetActive(true);
        m_PremiumCompetitionRect.gameObject.SetActive(false);

        float totalLength = _premiumAreaHieght;

        for (int i = 0; i < m_GamesRects.Count; i++)
        {
            totalLength += m_GamesRects[i].sizeDelta.y + spaceBetweenGames;
            m_GamesRects[i].anchoredPosition = new Vector2(m_GamesRects[i].anchoredPosition.x, -((m_GamesRects[i].sizeDelta.y+ spaceBetweenGames) * i) - _premiumAreaHieght);
        }

        totalLength += bottomSpace;

        m_ScrollContentRect.sizeDelta = new Vector2(m_ScrollContentRect.sizeDelta.x, totalLength);
    }

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f>=1)
        {
            // The layout is rebuilt on every full show, so premium status changes made elsewhere
            // take effect here.
            if(FirebaseController.Instance.IsPremiumUser)
            {
                ShowPremiumUserScreen();
            }
            else
            {
                ShowNonPremiumUserScreen();

                CheckAdjustmetLevelChanges();
            }

            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }

    /// <summary>
    /// Only activation changes the layout here; a false value leaves the current screen as it is.
    /// </summary>
    private void FirebaseController_OnPremiumActive(bool isActivated)
    {
        if (isActivated)
        {
            ShowPremiumUserScreen();
        }
    }
}
