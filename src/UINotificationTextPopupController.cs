/*
 * Shows a modal message raised by static events from the Firebase, Facebook, auto-login and ad
 * controllers, with an icon picked by notification type. Each event stores the navigation to
 * perform later in _waitingNavigation, and the callback variants also queue a callback. When the
 * accept button is pressed, the popup hides and Navigate carries out the stored navigation. That
 * can mean switching which top-level controller is active, loading the splash scene or running the
 * queued callbacks. A new notification overwrites the pending navigation of any earlier one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UINotificationTextPopupController : MonoBehaviour, ICanvasHolder
{
    #region Variables
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private Text m_InformationText;
    [SerializeField] private Image m_ErrorImage;
    /// <summary>
    /// Indexed by the integer value of NotificationTypes, so the sprite order must follow the enum
    /// order.
    /// </summary>
    [SerializeField] private List<Sprite> m_ErrorImageSprites;

    [SerializeField] private LoginSceneUIController m_LoginSceneController;
    [SerializeField] private UIMainMenuController m_MainMenuController;

    [SerializeField] private UIGameAreaController m_GameAreaController;

    /// <summary>
    /// Holds only the latest notification's target; it is read when the accept button is pressed.
    /// </summary>
    private NavigationToTypes _waitingNavigation;
    /// <summary>
    /// Callbacks from the callback events collect here. They run, in arrival order, only when the
    /// pending navigation is Callback, and the list is then emptied.
    /// </summary>
    private List<System.Action> acceptListeners = new List<System.Action>();

    #endregion

    #region Unity Functions

    private void OnEnable()
    {
        FacebookController.OnNeedsToShowNotification += FacebookController_OnErrorHappend;
        FirebaseController.OnNeedsToShowNotification += FirebaseController_OnErrorHappend;
        FirebaseController.OnNeedsToShowNotificationWithCallback += FirebaseController_OnNeedsToShowNotificationWithCallback;

        AutoLoginController.OnNeedsToShowNotificationWithCallback += AutoLoginController_OnNeedsToShowNotificationWithCallback;

        AdmobController.OnNoRewardedAdsToShow += AdmobController_OnNoRewardedAdsToShow;
    }

    private void OnDisable()
    {
        FirebaseController.OnNeedsToShowNotification -= FirebaseController_OnErrorHappend;
        FacebookController.OnNeedsToShowNotification -= FacebookController_OnErrorHappend;
        FirebaseController.OnNeedsToShowNotificationWithCallback -= FirebaseController_OnNeedsToShowNotificationWithCallback;
        AutoLoginController.OnNeedsToShowNotificationWithCallback -= AutoLoginController_OnNeedsToShowNotificationWithCallback;

        AdmobController.OnNoRewardedAdsToShow -= AdmobController_OnNoRewardedAdsToShow;
    }
    #endregion

    #region Public Functions

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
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
    /// Setting the text also brings the popup to full alpha, so each handler sets the image first.
    /// </summary>
    private void SetInformationText(string message)
    {
        m_InformationText.text = message;
        ChangeAlpha(1f);
    }

    public void AcceptButton()
    {
        // The popup is hidden and its text cleared before any navigation runs.
        ChangeAlpha(0f);
        m_InformationText.text = string.Empty;
        
        Navigate();
    }

    private void Navigate()
    {
        switch(_waitingNavigation)
        {
            case NavigationToTypes.NoNavigation:
                break;
            case NavigationToTypes.LoginScreen:
                // Turns off whichever of the login, game area and main menu controllers is active,
                // so only the target stays on.
                DeActivateActiveOnes();
                m_LoginSceneController.gameObject.SetActive(true);
                // Start is called directly because Unity runs Start only once per script, not
                // again when the object is re-enabled.
                m_LoginSceneController.Start();
                break;

            case NavigationToTypes.MainMenu:
                DeActivateActiveOnes();
                m_MainMenuController.gameObject.SetActive(true);
                m_MainMenuController.ShowGamesPage();
                break;

            case NavigationToTypes.SplashScreen:
                // Loads the scene by name, which replaces the current scene; no controllers are
                // switched.
                SceneManager.LoadScene("SplashScene");
                break;

            case NavigationToTypes.Callback:
                if(acceptListeners.Count > 0)
                {
                    foreach(var listener in acceptListeners)
                    {
                        listener.Invoke();
                    }
                    acceptListeners.Clear();
                }
                break;
        }


    }

    private void DeActivateActiveOnes()
    {
        // The null checks let any of the three references be left unassigned.
        if (m_LoginSceneController != null && m_LoginSceneController.isActiveAndEnabled)
        {
            m_LoginSceneController.gameObject.SetActive(false);
        }

        if (m_GameAreaController != null && m_GameAreaController.isActiveAndEnabled)
        {
            m_GameAreaController.gameObject.SetActive(false);
        }

        if (m_MainMenuController != null && m_MainMenuController.isActiveAndEnabled)
        {
            m_MainMenuController.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Private Functions
    #endregion

    #region Listener Functions

    private void FirebaseController_OnErrorHappend(NotificationTypes type, string message, NavigationToTypes navigationTo)
    {
        _waitingNavigation = navigationTo;
        SetInformationImage(type);
        SetInformationText(message);
    }

    private void FirebaseController_OnNeedsToShowNotificationWithCallback(NotificationTypes type, string message, NavigationToTypes navigationTo, System.Action callback)
    {
        _waitingNavigation = navigationTo;
        // The callback is queued instead of run, so it can fire after the user accepts, provided
        // the navigation is Callback.
        acceptListeners.Add(callback);
        SetInformationImage(type);
        SetInformationText(message);
    }

    private void FacebookController_OnErrorHappend(NotificationTypes type, string message, NavigationToTypes navigationTo)
    {
        _waitingNavigation = navigationTo;
        SetInformationImage(type);
        SetInformationText(message);
    }

    private void AutoLoginController_OnNeedsToShowNotificationWithCallback(NotificationTypes type, string message, NavigationToTypes navigationTo, System.Action callback)
    {
        _waitingNavigation = navigationTo;
        acceptListeners.Add(callback);
        SetInformationImage(type);
        SetInformationText(message);
    }

    private void SetInformationImage(NotificationTypes type)
    {
        m_ErrorImage.sprite = m_ErrorImageSprites[(int)type];
    }

    /// <summary>
    /// Ad messages always use the error icon and never navigate; callbacks already queued stay in
    /// the list.
    /// </summary>
    private void AdmobController_OnNoRewardedAdsToShow(string message)
    {
        _waitingNavigation = NavigationToTypes.NoNavigation;
        SetInformationImage(NotificationTypes.Error);
        SetInformationText(message);
    }
    #endregion
}
