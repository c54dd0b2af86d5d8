/*
 * Reads feature switches and numbers from Firebase Remote Config, keyed by the names of the
 * ConfigEnums members, and shows a rating prompt after a calibration test. FetchFromServer must
 * succeed before values reflect the server; it then activates the fetched set and caches the photo
 * size. The adjustment event sets a flag that the next main-menu showing consumes, and the prompt
 * appears only if the remote switch is on and the player hasn't accepted.
 */
using System;
using Firebase;
using Firebase.Auth;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FirebaseRemoteConfigController : GenericSingletonClass<FirebaseRemoteConfigController>
{
    /// <summary>
    /// Member names are used verbatim as Remote Config keys via ToString, so renaming a member
    /// changes which key is read.
    /// </summary>
    public enum ConfigEnums
    {
        IsShowingRatingAfterAdjustment,
        MixedWorkoutIsLocked,
        FacebookFriendsResultIsBlur,
        AdjustmentTestResultIsBlur,
        StandartTestResultIsBlur,
        UpdateWeeklyCompetitionTopTenEverytime,
        WatchedRewardedAdsActiveTimePeriod,
        ShowAdsOnGlobalScore,
        FacebookPhotoSize,
        WeeklyCompetitionExtraPointMultiplier,
        AnimatedPurchasePageShowingInterval,
        ShowLoadingIndicatorWhileRewardedAdsLoading,
        ShowPurchaseOnGlobalScore,
    }

    /// <summary>
    /// Set by the adjustment event and cleared by the next main-menu showing, so at most one prompt
    /// follows each finished test.
    /// </summary>
    private bool m_IsAdjustmentRecentlyFinished;
    /// <summary>
    /// Held only in memory; a declined prompt leaves it false, so a later test can prompt again.
    /// </summary>
    private bool m_HasRated;

    /// <summary>
    /// Stays at 256 until a fetch succeeds; a failed or cancelled fetch leaves the previous value.
    /// </summary>
    private int _facebookPhotoSize = 256;

    public int FacebookPhotoSize { get { return _facebookPhotoSize; } }

    #region MonoBehaviour

    private void OnEnable()
    {
        UIGameAreaController.OnAdjustmentFinished += UIGameAreaController_OnAdjustmentFinished;
        UIMainMenuController.OnMainMenuShowing += UIMainMenuController_OnMainMenuShowing;
    }

    private void OnDisable()
    {
        UIGameAreaController.OnAdjustmentFinished -= UIGameAreaController_OnAdjustmentFinished;
        UIMainMenuController.OnMainMenuShowing -= UIMainMenuController_OnMainMenuShowing;
    }

    #endregion

    private void UIGameAreaController_OnAdjustmentFinished()
    {
        m_IsAdjustmentRecentlyFinished = true;
    }

    private void UIMainMenuController_OnMainMenuShowing()
    {
        if (m_IsAdjustmentRecentlyFinished)
        {
            m_IsAdjustmentRecentlyFinished = false;
            if (!m_HasRated && GetRemoteValue(ConfigEnums.IsShowingRatingAfterAdjustment))
            {
                UIAndroidRateAskingPopupController.Instance.ShowRequestOfRating(OnRatingAnswered);
            }
        }
    }

    private void OnRatingAnswered(bool result)
    {
        m_HasRated = result;
    }

    public void FetchFromServer(Action<bool> OnTaskEnded)
    {
        // The one-minute span is the cache expiration, so a repeat fetch within a minute may be
        // served from cache; the continuation runs on Unity's main thread.
        FirebaseRemoteConfig.FetchAsync(TimeSpan.FromMinutes(1)).ContinueWithOnMainThread((task) =>
        {
            if (task.IsCanceled)
            {
                if (OnTaskEnded != null) OnTaskEnded(false); return;
            }
            else if (task.IsFaulted)
            {
                Debug.LogWarning("Possible cache read " + "| task fault " + task.Exception.Message);
                if (OnTaskEnded != null) OnTaskEnded(false); return;
            }

            // Fetched values only take effect after activation, so the photo size is read
            // afterwards; if the value can't convert to a number, it becomes 0.
            FirebaseRemoteConfig.ActivateFetched();
            _facebookPhotoSize = (int)GetRemoteDoubleValue(ConfigEnums.FacebookPhotoSize);

            if (OnTaskEnded != null)
                OnTaskEnded(true);
        });
    }

    public bool GetRemoteValue(ConfigEnums valueEnum)
    {
        if (FirebaseRemoteConfig.GetValue(valueEnum.ToString()).BooleanValue.ToString().ToLower().Equals("true"))
            return true;
        else if (FirebaseRemoteConfig.GetValue(valueEnum.ToString()).BooleanValue.ToString().ToLower().Equals("false"))
            return false;

        Debug.Log("Hatalı parametre " + valueEnum.ToString());
        return false;
    }

    public double GetRemoteDoubleValue(ConfigEnums valueEnum)
    {
        double returnValue = 0;
        try
        {
            returnValue = FirebaseRemoteConfig.GetValue(valueEnum.ToString()).DoubleValue;
        }
        catch (Exception)
        {
            FirebaseController.Instance.UpdateErrorLog("FirebaseRemoteConfigController GetRemoteDoubleValue", string.Format("cant convert to double {0}, value: {1}", valueEnum.ToString(), FirebaseRemoteConfig.GetValue(valueEnum.ToString()).StringValue));
        }
        return returnValue;
    }
}
