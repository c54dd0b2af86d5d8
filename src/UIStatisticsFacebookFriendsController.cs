/*
 * Shows the list of Facebook friends' statistics, which may be blurred behind a premium prompt.
 * SetFriends first picks the premium or non-premium layout, using the remote config flag chosen by
 * isAdjustmentResults, then adds one row for each friend with a username. The same layout handler
 * runs when FirebaseController raises OnPremiumActived. Rows are destroyed at Start and whenever
 * the canvas drops below full alpha.
 */
using DG.Tweening;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsFacebookFriendsController : MonoBehaviour , ICanvasHolder {

    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Transform m_ParentTransform;
    [SerializeField] private RectTransform m_ContentRect;
    [SerializeField] private GameObject m_FriendItemPrefab;

    [SerializeField] private Image m_BlurImage;
    [SerializeField] private GameObject m_FacebookShareButton;
    [SerializeField] private GameObject m_GetPremiumArea;

    [SerializeField] private RectTransform m_ScrollRectTransform;

    /// <summary>
    /// Needs four entries: 0 and 1 are the scroll area's offsetMax and offsetMin for the premium
    /// layout, and 2 and 3 are the same for the non-premium layout.
    /// </summary>
    [SerializeField] private List<Vector2> m_OffsetsOfScroll;

    [SerializeField]
    private float friendItemHeight = 220f;
    [SerializeField]
    private float friendItemSpace = 20f;

    private List<GameObject> m_CreatedFriendsItems = new List<GameObject>();

    private void Start() {
        ResetValues();
    }

    private void OnEnable() {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
    }

    private void OnDisable() {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
    }

    public void ChangeAlpha( float f ) {
        m_CanvasGroup.alpha = f;
        if( f >= 1f ) {
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
			
		} else {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
            ResetValues();
        }
    }

    /// <summary>
    /// If the chosen flag is on, the layout follows the user's actual premium state; if it is off,
    /// the premium layout without blur is used. Rows already present are not cleared here, so new
    /// rows are added after them.
    /// </summary>
    public void SetFriends( List<FirebaseFacebookFriend> friends , bool isAdjustmentResults = false ) {
        if( isAdjustmentResults ) {
            if( FirebaseRemoteConfigController.Instance.GetRemoteValue( FirebaseRemoteConfigController.ConfigEnums.AdjustmentTestResultIsBlur ) ) {
                FirebaseController_OnPremiumActive( GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser );
            } else {
                FirebaseController_OnPremiumActive( true );
            }
        } else {
            if( FirebaseRemoteConfigController.Instance.GetRemoteValue( FirebaseRemoteConfigController.ConfigEnums.StandartTestResultIsBlur ) ) {
                FirebaseController_OnPremiumActive( GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser );
            } else {
                FirebaseController_OnPremiumActive( true );
            }
        }

        
        if( friends.Count > 0 ) {
            foreach( var friend in friends ) {
                if( string.IsNullOrEmpty( friend.Username ) == false ) {
                    // Order is the position in the created list, so friends skipped for an empty
                    // name leave no gap in the ranks.
                    friend.order = m_CreatedFriendsItems.Count + 1;
                    AddFriendItem( friend );
                }
            }
        }
    }

    private void AddFriendItem( FirebaseFacebookFriend friend ) {
        GameObject item = Instantiate( m_FriendItemPrefab , m_ParentTransform , true );
        // Rows stack downward from 0 by height plus space: 0, -240, -480 with the defaults.
        item.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0 , -( friendItemHeight + friendItemSpace ) * m_CreatedFriendsItems.Count );
        item.GetComponent<UIFacebookStatisticsMemberItem>().SetItem( friend.Username , friend.score , friend.order , friend.photo );
        item.transform.localScale = new Vector3( 1, 1 );
        m_CreatedFriendsItems.Add( item );

        // Content height is the row count times 240 with the defaults.
        m_ContentRect.sizeDelta = new Vector2( 0 , (friendItemHeight + friendItemSpace) * m_CreatedFriendsItems.Count );
    }

    private void ResetValues() {
        if( m_CreatedFriendsItems.Count > 0 ) {
            foreach( var friendItem in m_CreatedFriendsItems ) {
                Destroy( friendItem );
            }
            m_CreatedFriendsItems.Clear();
        }
    }

    /// <summary>
    /// isPremium only chooses the layout, blur and prompt. The share button follows the user's
    /// actual premium state, and it is shown only when the user is logged in with Facebook.
    /// </summary>
    private void FirebaseController_OnPremiumActive( bool isPremium ) {
        if( isPremium ) {
            m_ScrollRectTransform.offsetMax = m_OffsetsOfScroll[0];
            m_ScrollRectTransform.offsetMin = m_OffsetsOfScroll[1];
        } else {
            m_ScrollRectTransform.offsetMax = m_OffsetsOfScroll[2];
            m_ScrollRectTransform.offsetMin = m_OffsetsOfScroll[3];
        }
        // The blur image and the premium prompt are shown together, exactly when isPremium is
        // false.
        m_BlurImage.gameObject.SetActive( !isPremium );
        m_GetPremiumArea.SetActive( !isPremium );

        if( FirebaseController.Instance.IsFacebookLogin ) {
            m_FacebookShareButton.SetActive( GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser );
        } else {
            m_FacebookShareButton.SetActive( false );
        }
        
    }
}
