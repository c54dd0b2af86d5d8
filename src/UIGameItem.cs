/*
 * A game tile that decides whether the player can open its game and shows a lock badge when they
 * cannot. IsGameAccesable combines premium status, ads removal for games that allow play with ads,
 * per-game flags read from FirebaseController in SetGameItem, and a temporary unlock earned by
 * watching a rewarded ad. Clicking a locked tile either requests a rewarded ad or raises the
 * non-premium event. After an ad is watched, a coroutine counts real time to a remotely configured
 * deadline and then locks the tile again. FirebaseController_OnPremiumActive acts as the shared
 * redraw for every change of state.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIGameItem : MonoBehaviour
{

    [SerializeField]
    private Text m_GameText;
    [SerializeField]
    private Image m_LockImage;
    [SerializeField]
    private Image m_GameBackgroundImage;
    [SerializeField]
    private Button m_ItemButton;

    [SerializeField]
    private Text m_LockAreaText;

    [SerializeField]
    private Sprite m_PlaywithAdsSprite;
    [SerializeField]
    private Sprite m_OnlyPremiumSprite;


    /// <summary>
    /// An HTML hex colour used to tint the background of locked tiles.
    /// </summary>
    private string disabledColor = "#767676C6";
    private GameItem m_CurrentGameItem;

    private bool _IsGameAvaliableForNormalUsers;
    private bool _IsPlayWithAdsAvaliable;

    private bool _HasPlayWithAdsActivated;

    /// <summary>
    /// The deadline, in Time.realtimeSinceStartup seconds, at which the ad-earned unlock expires.
    /// </summary>
    private float _AimedTime;

    private Coroutine countdownCO;

    public static event System.Action<GameItem> OnGameItemSelected = delegate { };
    public static event System.Action<GameItem> OnGameItemSelectedByNonPremium = delegate { };

    /// <summary>
    /// Premium status is checked first, and with no game set a non-premium player gets false. For
    /// example, a game that allows play with ads is open once ads are removed, even if it is not
    /// free for normal users.
    /// </summary>
    private bool IsGameAccesable
    {
        get
        {
            if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
            {
                return true;
            }

            if (m_CurrentGameItem != null)
            {
                if (_IsPlayWithAdsAvaliable && FirebaseController.Instance.HasAdsRemoved)
                {
                    return true;
                }

                return _IsGameAvaliableForNormalUsers || _HasPlayWithAdsActivated;
            }

            return false;
        }
    }

    void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        FirebaseController.OnRemoveAdsActivated += FirebaseController_OnRemoveAdsActivated;

        // Redraws the lock state on every enable, because premium or ads status may have changed
        // while the tile was disabled. The handler ignores its bool argument.
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);

        // OnDisable stops the countdown, so it is restarted here against the stored deadline. If
        // the deadline passed while the tile was disabled, the loop ends at once and the tile
        // locks again.
        if (_HasPlayWithAdsActivated)
        {
            StartCountDown();
        }
    }

    void OnDisable()
    {      
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
        FirebaseController.OnRemoveAdsActivated -= FirebaseController_OnRemoveAdsActivated;

        if (countdownCO != null)
        {
            StopCoroutine(countdownCO);
        }
    }

    #region UI_Methods

    public void SetGameItem(GameItem item)
    {
        m_CurrentGameItem = item;
        m_GameText.text = item.GameName;
        m_GameBackgroundImage.sprite = item.Icon;

        _IsGameAvaliableForNormalUsers = FirebaseController.Instance.GetIsGameAvaliableForNormalUsersOnSelectedGame(m_CurrentGameItem.GameCode);
        _IsPlayWithAdsAvaliable = FirebaseController.Instance.GetIsPlayWithAdsAvaliableForNormalUsersOnSelectedGame(m_CurrentGameItem.GameCode);


        // The per-game flags above must be read before this redraw, because IsGameAccesable
        // depends on them.
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
    }

    public void OnGameItemClicked()
    {
        if (IsGameAccesable)
        {
            OnGameItemSelected.Invoke(m_CurrentGameItem);
        }
        else
        {
            // The ad path is offered only for games that allow play with ads; otherwise the locked
            // click goes to OnGameItemSelectedByNonPremium listeners.
            if (_IsPlayWithAdsAvaliable)
            {
                ShowRewardedAds();
            }
            else
            {
                OnGameItemSelectedByNonPremium.Invoke(m_CurrentGameItem);
            }
        }
    }

    void FirebaseController_OnPremiumActive(bool isActivated)
    {
        if (!IsGameAccesable)
        {
            Color color = Color.white;
            ColorUtility.TryParseHtmlString(disabledColor, out color);
            m_GameBackgroundImage.color = color;

            m_LockImage.gameObject.SetActive(true);

            if (_IsPlayWithAdsAvaliable)
            {
                if (_HasPlayWithAdsActivated)
                {
                    m_LockImage.gameObject.SetActive(false);
                }
                else
                {
                    m_LockImage.sprite = m_PlaywithAdsSprite;
                    m_LockAreaText.text = I2.Loc.LocalizationManager.GetTranslation("UI_PlayWithAds");
                }
            }
            else
            {
                m_LockImage.sprite = m_OnlyPremiumSprite;
                m_LockAreaText.text = I2.Loc.LocalizationManager.GetTranslation("UI_OnlyPremium");
            }
        }
        else
        {
            m_GameBackgroundImage.color = Color.white;
            m_LockImage.gameObject.SetActive(false);
        }

    }

    #endregion

    #region Rewarded_Ads_Methods
   
    void ShowRewardedAds()
    {
        // This loads the video first. Showing it happens only in the load callback when the result
        // is true, so a failed load does nothing.
        AdmobController.Instance.RequestRewardBasedVideo(OnRewardedAdsLoadStatusChanged);
    }

    void OnRewardedAdsLoadStatusChanged(bool result)
    {
        if (result)
        {
            AdmobController.Instance.ShowRewardedAds(OnRewardedAdsReturns);
        }
    }

    void OnRewardedAdsReturns(bool result)
    {
        // Only a completed reward unlocks the game. The unlock is set before selection is raised,
        // so the tile is already redrawn as open.
        if (result)
        {
            ActivateWatchedAdsTimePeriod();

            OnGameItemSelected.Invoke(m_CurrentGameItem);
        }
    }

    void ActivateWatchedAdsTimePeriod()
    {

        _HasPlayWithAdsActivated = true;
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);

        // For example, if realtimeSinceStartup is 120 and the remote value is 600, the unlock
        // lasts until 720 seconds of real time, regardless of Time.timeScale.
        _AimedTime = Time.realtimeSinceStartup + (float)FirebaseRemoteConfigController.Instance.GetRemoteDoubleValue(FirebaseRemoteConfigController.ConfigEnums.WatchedRewardedAdsActiveTimePeriod);
        StartCountDown();
    }

    void DeActivateWatchedAdsTimePeriod()
    {

        _HasPlayWithAdsActivated = false;
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
    }

    void StartCountDown()
    {
        countdownCO = StartCoroutine(WatchedRewardeAdsActiveTimePeriod());
    }

    /// <summary>
    /// Removing ads can unlock games that allow play with ads, so the tile is redrawn.
    /// </summary>
    void FirebaseController_OnRemoveAdsActivated()
    {
        FirebaseController_OnPremiumActive(GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);
    }
    #endregion

    #region Coroutines

    IEnumerator WatchedRewardeAdsActiveTimePeriod()
    {
        // The deadline is checked once per real-time second, so relocking can happen up to a
        // second after the deadline.
        while(Time.realtimeSinceStartup < _AimedTime)
        {
            yield return new WaitForSecondsRealtime(1f);
        }

        DeActivateWatchedAdsTimePeriod();
    }

    #endregion
}
