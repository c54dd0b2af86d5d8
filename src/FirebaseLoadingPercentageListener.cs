/*
 * Shows a loading percentage in a Text that is driven by three events. Firebase loading updates
 * add an increment that is capped at 98. Auto-login updates set an absolute value. The login-scene
 * event writes "99%" directly. On each update, any playing tween is killed and a new one counts
 * the shared integer shownPercentage toward m_CompletedAmount over one second, rewriting the label
 * on every tween update. Since shownPercentage is shared, a new count continues from the displayed
 * number rather than restarting.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirebaseLoadingPercentageListener : MonoBehaviour {

    [SerializeField]
    private Text m_Text;

    private Tween percentageTween;
    /// <summary>
    /// The value currently on screen; tweens read and write it, so the next tween picks up where
    /// the last one left off.
    /// </summary>
    private int shownPercentage = 0;

    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;
    private int m_CompletedAmount = 0;
    private float animationDuration = 1f;

    private void OnEnable()
    {
        FirebaseController.OnLoadingPercentageUpdated += FirebaseController_OnLoadingPercentageUpdated;
        AutoLoginController.OnLoginSceneCalled += AutoLoginController_OnLoginSceneCalled;
        AutoLoginController.OnLoadingPercentageUpdated += AutoLoginController_OnLoadingPercentageUpdated;
    }

    private void OnDisable()
    {
        FirebaseController.OnLoadingPercentageUpdated -= FirebaseController_OnLoadingPercentageUpdated;
        AutoLoginController.OnLoginSceneCalled -= AutoLoginController_OnLoginSceneCalled;
        AutoLoginController.OnLoadingPercentageUpdated -= AutoLoginController_OnLoadingPercentageUpdated;
    }

    private void AutoLoginController_OnLoginSceneCalled()
    {
        m_Text.text = "99%";
    }

    private void FirebaseController_OnLoadingPercentageUpdated(int amount)
    {
        // The cap keeps Firebase increments alone below 99: at 95, an increment of 10 gives 98,
        // not 105.
        m_CompletedAmount = Mathf.Min(98, m_CompletedAmount + amount);

        // Only a playing tween is killed; the new tween replaces the reference either way.
        if (percentageTween != null && percentageTween.IsPlaying())
        {
            percentageTween.Kill();
        }

        percentageTween = DOTween.To(() => shownPercentage,
                x => shownPercentage = x,
                m_CompletedAmount,
                animationDuration)
                .SetEase(m_EaseType)
                .OnUpdate(() =>
                {
                    m_Text.text = shownPercentage.ToString() + "%";
                })
                .OnComplete(() =>
                {
                });
    }

    private void AutoLoginController_OnLoadingPercentageUpdated(int amount)
    {
        // Replaces the accumulated total rather than adding to it, with no cap; later Firebase
        // increments add on top of this value.
        m_CompletedAmount = amount;

        if (percentageTween != null && percentageTween.IsPlaying())
        {
            percentageTween.Kill();
        }

        percentageTween = DOTween.To(() => shownPercentage,
                x => shownPercentage = x,
                m_CompletedAmount,
                animationDuration)
                .SetEase(m_EaseType)
                .OnUpdate(() =>
                {
                    m_Text.text = shownPercentage.ToString() + "%";
                })
                .OnComplete(() =>
                {
                });
    }
}
