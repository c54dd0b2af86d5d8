/*
 * Shows per-category progress on two switchable scroll views, a score view and a rank view, inside
 * a canvas group that fades in and out. Static click events from the rank and score buttons call
 * ChangeActiveScroll. That method remembers the chosen view in latestState, toggles the two scroll
 * objects and refreshes that view's items. When the group reaches full alpha, SetValues shows or
 * hides the premium locks and redraws the remembered view, so data is fetched again each time the
 * panel is fully shown. Item data is filled only for premium users.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UIMainMenuStatsProgressController : MonoBehaviour, ICanvasHolder
{
    private enum States { Score, Rank }

    #region Variables
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private GameObject ScoreScroll;
    [SerializeField] private GameObject RankScroll;

    /// <summary>
    /// Objects covering premium-only content; all of them are hidden for premium users and shown
    /// for everyone else.
    /// </summary>
    [SerializeField] List<GameObject> m_PremiumLockObject;

    /// <summary>
    /// Both item lists are read at indices 0 to 3, mapped in order to the memory, arithmetic, logic
    /// and visual categories, so each needs at least four entries.
    /// </summary>
    [SerializeField] private List<UIProgressScoreItem> m_ScoreItems;
    [SerializeField] private List<UIProgressRankItem> m_RankItems;

    /// <summary>
    /// Lets SetValues redraw whichever view was chosen last; Start sets it to Score.
    /// </summary>
    private States latestState;

    #endregion

    #region Unity Functions

    private void Start()
    {
        ChangeActiveScroll(States.Score);
    }

    private void OnEnable()
    {
        // The button events are static, so OnDisable removes these handlers to keep a disabled
        // panel from switching views.
        UIProgressRankButton.OnItemClicked += UIProgressRankButton_OnItemClicked;
        UIProgressScoreButton.OnItemClicked += UIProgressScoreButton_OnItemClicked;
    }

    private void OnDisable()
    {
        UIProgressRankButton.OnItemClicked -= UIProgressRankButton_OnItemClicked;
        UIProgressScoreButton.OnItemClicked -= UIProgressScoreButton_OnItemClicked;
    }
    #endregion

    #region Public Functions

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        // Only full opacity counts as shown; any lower value, such as 0.5 mid-fade, keeps input
        // blocked and skips the refresh.
        if (f >= 1)
        {
            SetValues();

            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }
    #endregion

    #region Private Functions

    private void ChangeActiveScroll(States state)
    {
        latestState = state;

        switch (state)
        {
            case States.Rank:
                ScoreScroll.SetActive(false);
                RankScroll.SetActive(true);
                UpdateRankItem();
                break;

            case States.Score:
                ScoreScroll.SetActive(true);
                RankScroll.SetActive(false);
                UpdateScoreItems();
                break;
        }
    }

    #endregion

    #region Events

    private void UIProgressRankButton_OnItemClicked()
    {
        ChangeActiveScroll(States.Rank);
    }

    private void UIProgressScoreButton_OnItemClicked()
    {
        ChangeActiveScroll(States.Score);
    }


    private void UpdateRankItem()
    {
        // For non-premium users the rank items keep their previous content, and the lock objects
        // set in SetValues cover them.
        if(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            m_RankItems[0].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.MemoryGame));
            m_RankItems[1].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.ArithmeticGame));
            m_RankItems[2].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.LogicGame));
            m_RankItems[3].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.VisualGame));
        }
    }

    private void UpdateScoreItems()
    {
        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            m_ScoreItems[0].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.MemoryGame));
            m_ScoreItems[1].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.ArithmeticGame));
            m_ScoreItems[2].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.LogicGame));
            m_ScoreItems[3].SetItems(FirebaseController.Instance.GetPlayedGameInfoByCategory(GameCategories.VisualGame));
        }
    }


    private void SetValues()
    {
        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            foreach (var lockObject in m_PremiumLockObject)
            {
                lockObject.SetActive(false);
            }
        }
        else
        {
            foreach (var lockObject in m_PremiumLockObject)
            {
                lockObject.SetActive(true);
            }
        }


        // Runs after the locks are set, so the active view is refreshed for the current premium
        // status.
        ChangeActiveScroll(latestState);
    }


    private void FirebaseController_OnPremiumActive(bool result)
    {
        SetValues();
    }
    #endregion
}
