/*
 * The splash scene's start: once Firebase is ready it signs the last user back in from what
 * FirebaseController stored in PlayerPrefs (fToken for Facebook, else uName with the session that
 * Firebase Auth keeps), reports the loading percentage while that user's informations load, and then
 * opens the login scene. With no stored user the login scene opens at once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoLoginController : MonoBehaviour
{
    public static event Action OnLoginSceneCalled = delegate { };
    public static event Action<int> OnLoadingPercentageUpdated = delegate { };
    public static event Action<NotificationTypes, string, NavigationToTypes, Action> OnNeedsToShowNotificationWithCallback = delegate { };

    [SerializeField]
    private float m_LoadingCheckInterval = 0.5f;

    private void OnEnable()
    {
        FirebaseController.OnFirebaseReady += FirebaseController_OnFirebaseReady;
    }

    private void OnDisable()
    {
        FirebaseController.OnFirebaseReady -= FirebaseController_OnFirebaseReady;
    }

    private void FirebaseController_OnFirebaseReady()
    {
        string facebookToken = PlayerPrefs.GetString("fToken");
        string email = PlayerPrefs.GetString("uName");

        if (!string.IsNullOrEmpty(facebookToken))
        {
            FirebaseController.Instance.SignInWithFacebookCredential(facebookToken, OnSignInEnded);
        }
        else if (!string.IsNullOrEmpty(email))
        {
            PlayerPrefs.DeleteKey("uPass");
            FirebaseController.Instance.SignInWithStoredUser(OnSignInEnded);
        }
        else
        {
            LoadLoginScene();
        }
    }

    private void OnSignInEnded(bool isSuccess)
    {
        if (isSuccess)
        {
            StartCoroutine(WaitForInformationsIE());
        }
        else
        {
            OnNeedsToShowNotificationWithCallback(NotificationTypes.Warning, I2.Loc.LocalizationManager.GetTranslation("UI_AutoLoginFailed"), NavigationToTypes.Callback, LoadLoginScene);
        }
    }

    private IEnumerator WaitForInformationsIE()
    {
        int percentage = 10;

        while (!FirebaseController.Instance.FirebaseInformationsLoaded)
        {
            percentage = Mathf.Min(98, percentage + 2);
            OnLoadingPercentageUpdated(percentage);
            yield return new WaitForSeconds(m_LoadingCheckInterval);
        }

        LoadLoginScene();
    }

    private void LoadLoginScene()
    {
        OnLoginSceneCalled();
        SceneManager.LoadScene("LoginScene");
    }
}
