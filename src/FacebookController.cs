/*
 * Facebook sign-in over the Facebook SDK: FacebookLogin reports through OnLoginRequestResulted with the access
 * token, GetFacebookFriends fills Facebook_FriendsUser with the friends registered in the database, and
 * UpdateFacebookFriendsWeeklyCompetitionBestScores refreshes their weekly competition scores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookController : GenericSingletonClass<FacebookController>
{
    /// <summary>
    /// On failure this is raised with false and an empty string.
    /// </summary>
    public static event Action<bool, string> OnLoginRequestResulted = delegate { };
    public static event Action<NotificationTypes, string, NavigationToTypes> OnNeedsToShowNotification = delegate { };

    [SerializeField] private bool m_IsFacebookByPassed;

    public List<User> Facebook_FriendsUser = new List<User>();

    public bool IsFacebookByPassed { get { return m_IsFacebookByPassed; } }

    /// <summary>
    /// Gives an empty string, not null, when not logged in.
    /// </summary>
    public string ActiveAccessTokenString { get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.TokenString : string.Empty; } }

    /// <summary>
    /// ActivateApp always runs after init, either at once or in OnInitCompleted.
    /// </summary>
    public void Start()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitCompleted);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void OnInitCompleted()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    public void FacebookLogin()
    {
        if (!FB.IsInitialized)
        {
            // When the SDK is not ready, login waits for Init and then calls itself again; a
            // failed init reports failure instead of retrying.
            FB.Init(() =>
            {
                OnInitCompleted();
                if (FB.IsInitialized) FacebookLogin();
                else OnLoginRequestResulted(false, string.Empty);
            });
            return;
        }

        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, AuthCallback);
    }

    /// <summary>
    /// A cancel raises a localized warning, and an error or a not-logged-in state raises the SDK's
    /// error text; both report failure.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        if (result.Cancelled)
        {
            OnNeedsToShowNotification(NotificationTypes.Warning, I2.Loc.LocalizationManager.GetTranslation("FacebookError_LoginCancelled"), NavigationToTypes.NoNavigation);
            OnLoginRequestResulted(false, string.Empty);
        }
        else if (!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
        {
            OnNeedsToShowNotification(NotificationTypes.Error, result.Error, NavigationToTypes.NoNavigation);
            OnLoginRequestResulted(false, string.Empty);
        }
        else
        {
            OnLoginRequestResulted(true, AccessToken.CurrentAccessToken.TokenString);
        }
    }

    public void GetFacebookFriends()
    {
        // The old list is replaced before the request, so readers see an empty list until the
        // lookups come back.
        Facebook_FriendsUser = new List<User>();
        FB.API("me/friends?fields=id,name", HttpMethod.GET, FriendsCallback);
    }

    private void FriendsCallback(IGraphResult result)
    {
        object data = null;
        if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary != null)
        {
            result.ResultDictionary.TryGetValue("data", out data);
        }
        List<object> friends = data as List<object>;

        // A failed request, missing data or no friends ends at once, so FacebookFriendsRetrieved
        // is still called.
        if (friends == null || friends.Count == 0)
        {
            FirebaseController.Instance.FacebookFriendsRetrieved();
            return;
        }

        // This counts down once per lookup, so FacebookFriendsRetrieved fires once, after the last
        // lookup, whatever order they finish in. Only users with a user_id are kept.
        int waitingFriendCount = friends.Count;
        foreach (object item in friends)
        {
            Dictionary<string, object> friend = (Dictionary<string, object>)item;
            FirebaseController.Instance.GetUserByFacebookID(friend["id"].ToString(), friend["name"].ToString(), user =>
            {
                if (!string.IsNullOrEmpty(user.user_id))
                {
                    Facebook_FriendsUser.Add(user);
                }
                if (--waitingFriendCount == 0)
                {
                    FirebaseController.Instance.FacebookFriendsRetrieved();
                }
            });
        }
    }

    public void UpdateFacebookFriendsWeeklyCompetitionBestScores()
    {
        foreach (User friend in Facebook_FriendsUser)
        {
            // Each score is written into its friend when that lookup returns; nothing signals when
            // all have come back.
            FirebaseController.Instance.GetUserWeeklyBestScore(friend.user_id, score => friend.WeeklyCompetitionBestScore = score);
        }
    }
}
