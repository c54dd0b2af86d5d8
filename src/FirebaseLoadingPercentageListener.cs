using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirebaseLoadingPercentageListener : MonoBehaviour {

    [SerializeField]
    private Text m_Text;

    private Tween globalRankTextTween;
    private int targetRank = 0;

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
        m_CompletedAmount = Mathf.Min(98, m_CompletedAmount + amount);

        if (globalRankTextTween != null && globalRankTextTween.IsPlaying())
        {
            globalRankTextTween.Kill();
        }

        globalRankTextTween = DOTween.To(() => targetRank,
                x => targetRank = x,
                m_CompletedAmount,
                animationDuration)
                .SetEase(m_EaseType)
                .OnUpdate(() =>
                {
                    m_Text.text = targetRank.ToString() + "%";
                })
                .OnComplete(() =>
                {
                });
    }

    private void AutoLoginController_OnLoadingPercentageUpdated(int amount)
    {
        m_CompletedAmount = amount;

        if (globalRankTextTween != null && globalRankTextTween.IsPlaying())
        {
            globalRankTextTween.Kill();
        }

        globalRankTextTween = DOTween.To(() => targetRank,
                x => targetRank = x,
                m_CompletedAmount,
                animationDuration)
                .SetEase(m_EaseType)
                .OnUpdate(() =>
                {
                    m_Text.text = targetRank.ToString() + "%";
                })
                .OnComplete(() =>
                {
                });
    }
}
