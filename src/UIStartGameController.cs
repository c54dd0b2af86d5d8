/*
 * Prepares the start-game panel for a chosen GameItem and announces a start request.
 * SetDescriptionItem stores the item and fills the description, best-score bar, difficulty bar and
 * workout progress from FirebaseController data. StartTheGame or a start-button click then raises
 * OnStartGameClicked with the stored item, so the event carries whatever item SetDescriptionItem
 * stored last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStartGameController : MonoBehaviour, ICanvasHolder {

    /// <summary>
    /// Starts with an empty delegate, so Invoke works even with no subscribers.
    /// </summary>
    public static event Action<GameItem> OnStartGameClicked = delegate { };

    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private UIWorkoutProgressItem m_progressItem;
    [SerializeField] private UIGameDescriptionItem m_DescriptionItem;
    [SerializeField] private UISimpleProgressBarItem m_BestScoreProgressBar;
    [SerializeField] private UISimpleProgressBarItem m_DifficultyProgressBar;
    private GameItem m_GameItem;

    private void OnEnable(){
        UIStartTheGameButton.OnItemClicked += UIStartTheGameButton_OnItemClicked;
    }

    private void OnDisable(){
        UIStartTheGameButton.OnItemClicked -= UIStartTheGameButton_OnItemClicked;
    }

    public void ChangeAlpha( float f ){
        m_CanvasGroup.alpha = f;

        if( f >= 1f ) {
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        } else {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }

    /// <summary>
    /// amount defaults to -1 and is passed unchanged to the workout progress item.
    /// </summary>
    public void SetDescriptionItem( GameItem item, int amount = -1 ) {
        m_GameItem = item;
        m_DescriptionItem.SetGameItem( item );

        float value = 0;
        // The best-score bar is full when a best score above zero exists and empty otherwise; the
        // score itself is passed along as the bar's value.
        if(  FirebaseController.Instance.GetBestScoreOfGivenType( item.GameCode ) > 0 ) {
            value = 1;
        } else {
            value = 0;
        }
        m_BestScoreProgressBar.SetValue( value , FirebaseController.Instance.GetBestScoreOfGivenType( item.GameCode ) );

        // Ratio of achieved to maximum difficulty, for example 3 of 10 gives 0.3. Mathf.Max raises
        // anything lower to 0.1, so 0 of 10 still shows a sliver.
        float difficultyPercent = (float)FirebaseController.Instance.GetPlayerAchievedMaxDifficultyOfGivenGame( item.GameCode ) / (float)FirebaseController.Instance.GetGameLevelMaxDifficultyOfGivenGame( item.GameCode );
        m_DifficultyProgressBar.SetValue( Mathf.Max(difficultyPercent,0.1f)
            , FirebaseController.Instance.GetPlayerAchievedMaxDifficultyOfGivenGame( item.GameCode ) );

        m_progressItem.SetCompletedWorkout( amount );
    }

    public void StartTheGame(){
        OnStartGameClicked.Invoke( m_GameItem );
    }

    private void UIStartTheGameButton_OnItemClicked() {
        OnStartGameClicked.Invoke( m_GameItem );
    }
}
