/*
 * Drives the settings page: a sound switch, a notification switch and a get-premium button whose
 * presence changes the scroll area's layout. Switch clicks write straight into the current
 * player's settings and mark them dirty. The settings are then sent with UpdateSettings once, when
 * the page is hidden. Showing the page applies the premium layout, and the premium activation
 * event applies it again while the page is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class UIMoreController : MonoBehaviour, ICanvasHolder
{
    #region Variables
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Button m_GetPremiumHolder;
    [SerializeField] private Text m_GetPremiumText;

    [SerializeField] private UISwitchButtonItem m_GameSound;
    [SerializeField] private UISwitchButtonItem m_Notification;

    [SerializeField] private RectTransform m_ScrollRectTransform;
    /// <summary>
    /// Read at indices 0 and 1 for the non-premium offsets and at 2 and 3 for the premium offsets,
    /// so at least four entries are needed.
    /// </summary>
    [SerializeField] private List<Vector3> m_ScrollrectOffsets;

    /// <summary>
    /// Set by either switch and cleared on hide, so several toggles while the page is open lead to
    /// a single UpdateSettings call.
    /// </summary>
    private bool isStatesDirty;
    #endregion

    #region Unity Functions

    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        m_GameSound.OnItemClicked += GameSound_OnItemClicked;
        m_Notification.OnItemClicked += Notification_OnItemClicked;

        // Each time the object is enabled, the switch visuals are synced from the stored player
        // settings.
        m_GameSound.SetItemState(FirebaseController.Instance.Current_Player.isGameSoundsEnabled);
        m_Notification.SetItemState(FirebaseController.Instance.Current_Player.isNotificationsEnabled);
    }

    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;

        m_GameSound.OnItemClicked -= GameSound_OnItemClicked;
        m_Notification.OnItemClicked -= Notification_OnItemClicked;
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

            FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
        }
        else
        {
            // Runs before input is turned off, on every alpha below 1, but sends settings only
            // when a switch changed something.
            OnCanvasHide();

            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }

    private void OnCanvasHide()
    {
        if (isStatesDirty)
        {
            isStatesDirty = false;
            FirebaseController.Instance.UpdateSettings();
        }
    }
    #endregion

    #region Encapsulation
    private void FirebaseController_OnPremiumActive(bool isActivated)
    {
        // For premium users the get-premium button is hidden and the scroll rect uses the second
        // pair of offsets.
        m_GetPremiumHolder.gameObject.SetActive(!isActivated);

        if(isActivated)
        {
            m_ScrollRectTransform.offsetMin = m_ScrollrectOffsets[2];
            m_ScrollRectTransform.offsetMax = m_ScrollrectOffsets[3];
        }
        else
        {
            // The label is translated on every call, so it follows the current language, and is
            // then uppercased.
            m_GetPremiumText.text = LocalizationManager.GetTranslation("UI_GetPremium").ToUpper();
            m_ScrollRectTransform.offsetMin = m_ScrollrectOffsets[0];
            m_ScrollRectTransform.offsetMax = m_ScrollrectOffsets[1];
        }
    }

    private void GameSound_OnItemClicked(bool state)
    {
        FirebaseController.Instance.Current_Player.isGameSoundsEnabled = state;
        isStatesDirty = true;
    }

    private void Notification_OnItemClicked(bool state)
    {
        FirebaseController.Instance.Current_Player.isNotificationsEnabled = state;
        isStatesDirty = true;
    }
    #endregion
}
