/*
 * Shows the weekly competition leaderboard. When the canvas reaches full alpha, it writes the
 * player's best score, then either fetches the top ten and the player's own best result from
 * Firebase while a spinner turns, or builds the list at once from the cached top ten.
 * SetCompetitors creates a row from a prefab for each named competitor, inserts the current player
 * before the first entry they tie or beat, and stops at ten rows. The player's own item shows
 * either the latest game result or the best result. Hiding the canvas destroys every created row.
 */
using DG.Tweening;
using Firebase.Auth;
using Firebase.Database;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStartWeeklyCompetitionController : MonoBehaviour , ICanvasHolder {

    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Text m_BestScore;

    [SerializeField] private Transform m_ParentTransform;
    [SerializeField] private RectTransform m_ContentRect;
    [SerializeField] private GameObject m_ComptitorItemPrefab;
    /// <summary>
    /// When true, the fetch always runs, and the player's own item shows the latest game score and
    /// rank instead of the best ones.
    /// </summary>
    [SerializeField] private bool m_IsShowingLatestScore = false;
    [SerializeField] private UICompetitorsItem m_OwnPlayerItem;

    [SerializeField] private List<Vector2> m_OffsetsOfScroll;

    [SerializeField] private Image m_LoadingIndicator;
    private Tween m_LoadingTween;

    [SerializeField]
    private float friendItemHeight = 220f;
    [SerializeField]
    private float friendItemSpace = 20f;

    /// <summary>
    /// Rows created by AddCompetitorsInfo; their count sets each new row's position and order, the
    /// content height and the ten-row limit.
    /// </summary>
    private List<GameObject> m_CreatedFriendsItems = new List<GameObject>();

    public void ChangeAlpha( float f ) {
        m_CanvasGroup.alpha = f;
        if( f >= 1f ) {
            UpdateInfo();
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }else {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
            DestroyCreateItems();
        }
    }

    private void UpdateInfo() {
        // A best score of 0 is shown as a dash.
        if( FirebaseController.Instance.WeeklyCompetitionBestScore == 0 ) {
            m_BestScore.text = string.Format( "{0} : {1}", I2.Loc.LocalizationManager.GetTranslation( "UI_BestScore" ), "-" );
        } else {
            m_BestScore.text = string.Format( "{0} : {1}", I2.Loc.LocalizationManager.GetTranslation( "UI_BestScore" ), FirebaseController.Instance.WeeklyCompetitionBestScore );
        }

        SetCurrentPlayerUsername();

        // The remote config flag can force a fresh fetch every time, even when
        // m_IsShowingLatestScore is false.
        if( m_IsShowingLatestScore || FirebaseRemoteConfigController.Instance.GetRemoteValue( FirebaseRemoteConfigController.ConfigEnums.UpdateWeeklyCompetitionTopTenEverytime ) ) {
            StartLoadingIndicator();
            FirebaseController.Instance.GetWeeklyCompetitionTopTenPlayersFromFirebase( OnTopTenRetrieved );
            FirebaseController.Instance.GetWeeklyCompetitionBestResultFromFirebase( OnCurrentPlayerBestScoreRetrieved );
        } else {
            SetCompetitors( FirebaseController.Instance.WeeklyCompetitionTopTenPlayers );
        }
    }

    /// <summary>
    /// Callback for the top-ten request. The spinner stops either way, but rows are built only if
    /// the page is still fully visible, because the canvas may have been hidden while the request
    /// was pending.
    /// </summary>
    private void OnTopTenRetrieved() {
        TerminateLoadingIndicator();
        if( m_CanvasGroup.alpha < 1f ) return;
        SetCompetitors( FirebaseController.Instance.WeeklyCompetitionTopTenPlayers );
    }

    private void SetCurrentPlayerUsername() {
        m_OwnPlayerItem.SetCurrentPlayerUsername( FirebaseController.Instance.Current_Player.username );
    }

    /// <summary>
    /// Skipped in latest-score mode, where SetCompetitors fills the player's own item from the
    /// latest result.
    /// </summary>
    private void OnCurrentPlayerBestScoreRetrieved() {
        if( m_IsShowingLatestScore ) return;
        m_OwnPlayerItem.SetItem( FirebaseController.Instance.Current_Player.username
                , FirebaseController.Instance.WeeklyCompetitionBestScore
            , FirebaseController.Instance.WeeklyCompetitionBestRank
            , FirebaseController.Instance.FacebookPlayerPhotoSprite , true );
    }

    private void DestroyCreateItems() {
        foreach( var friendItem in m_CreatedFriendsItems ) {
            Destroy( friendItem );
        }
        m_CreatedFriendsItems.Clear();
    }

    /// <summary>
    /// Example: with a best score of 50 and named entries scoring 80, 40 and 30 that do not include
    /// the player, the rows become 80 as order 1, the player as order 2, 40 as 3 and 30 as 4.
    /// Entries with an empty username are skipped.
    /// </summary>
    public void SetCompetitors( List<FirebaseCompetitionUserItem> users ){
        bool isMeFounded = false;
        if( users.Count > 0 ) {
            foreach( var friend in users ) {
                if( string.IsNullOrEmpty( friend.username ) == false ) {

                    // A second entry with the player's own id is dropped. The first such entry
                    // marks the player as found, so no separate player row is inserted.
                    if( friend.playerId == FirebaseController.Instance.Current_Player.user_id && isMeFounded ) {
                        continue;
                    }else if( friend.playerId == FirebaseController.Instance.Current_Player.user_id && !isMeFounded ) {
                        isMeFounded = true;
                    }

                    // Inserts a row for the player before the first entry whose score they tie or
                    // beat. If every entry scores higher, the list gets no player row.
                    if( isMeFounded == false && FirebaseController.Instance.WeeklyCompetitionBestScore >= friend.score ) {
                        FirebaseCompetitionUserItem me = new FirebaseCompetitionUserItem();
                        me.order = m_CreatedFriendsItems.Count + 1;
                        me.score = FirebaseController.Instance.WeeklyCompetitionBestScore;
                        me.username = FirebaseController.Instance.Current_Player.username;
                        AddCompetitorsInfo( me , true );
                        isMeFounded = true;
                    }

                    // Order is the row count plus one at the time the row is added, so the ranks
                    // shown are positions in this list.
                    friend.order = m_CreatedFriendsItems.Count + 1;
                    AddCompetitorsInfo( friend , false );
                }
            }
        }
        
        if( m_IsShowingLatestScore ) {
            m_OwnPlayerItem.SetItem( FirebaseController.Instance.Current_Player.username , FirebaseController.Instance.WeeklyCompetitionLatestGameResult.Player_Score
                ,FirebaseController.Instance.WeeklyCompetitionLatestGameResult.Player_Global_Rank
                 , FirebaseController.Instance.FacebookPlayerPhotoSprite , true );
        } else {
            OnCurrentPlayerBestScoreRetrieved();
        }
    }

    private void AddCompetitorsInfo( FirebaseCompetitionUserItem friend , bool isMe ) {
        // Limits the list to ten rows; later calls return without creating anything.
        if( m_CreatedFriendsItems.Count >= 10 ) return;

        GameObject item = Instantiate( m_ComptitorItemPrefab, m_ParentTransform , true );
        // Row n, counted from 0, sits at y = -(height + space) * n - space; with 220 and 20, row 0
        // is at -20 and row 1 at -260.
        item.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0 , -( friendItemHeight + friendItemSpace ) * m_CreatedFriendsItems.Count  -  friendItemSpace);
        // The player's row uses the Facebook photo sprite, while other rows pass their photo URL.
        if( isMe ) {
            item.GetComponent<UICompetitorsItem>().SetItem( friend.username , friend.score , friend.order , FirebaseController.Instance.FacebookPlayerPhotoSprite , false );
        } else {
            item.GetComponent<UICompetitorsItem>().SetItem( friend.username , friend.score , friend.order , friend.photoUrl , false );
        }
        item.transform.localScale = new Vector3( 1, 1 );
        m_CreatedFriendsItems.Add( item );

        // Content height grows by height plus space for each row; with the defaults, 3 rows give
        // 720.
        m_ContentRect.sizeDelta = new Vector2( 0 , ( friendItemHeight + friendItemSpace ) * m_CreatedFriendsItems.Count );
    }

    private void StartLoadingIndicator(){
        m_LoadingIndicator.gameObject.SetActive( true );
        // Kills any earlier spin before starting a new one, so repeated loads do not stack
        // rotations.
        m_LoadingTween.Kill();
        m_LoadingTween = m_LoadingIndicator.transform
        .DOLocalRotate( new Vector3( 0,0,360 ),3,RotateMode.LocalAxisAdd )
        .SetLoops( -1 );
    }

    private void TerminateLoadingIndicator() {
        if( m_LoadingTween != null )
            m_LoadingTween.Kill();
        m_LoadingIndicator.gameObject.SetActive( false );
    }
}
