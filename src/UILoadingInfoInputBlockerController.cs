/*
 * Shows a full-screen blocker with a spinning indicator while a rewarded ad is loading. The
 * waiting event shows it and starts the spin, and the finished event hides it and stops the spin
 * whatever its success flag says.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILoadingInfoInputBlockerController : MonoBehaviour, ICanvasHolder {

	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private Image m_LoadingIndicator;

	private Tween m_LoadingIndicatorTween;

	private void OnEnable()
	{
		AdmobController.OnRewardedAdsLoadingWaiting += AdmobController_OnRewardedAdsLoadingWaiting;
		AdmobController.OnRewardedAdsLoadingFinished += AdmobController_OnRewardedAdsLoadingFinished;
	}
	private void OnDisable()
	{
		AdmobController.OnRewardedAdsLoadingWaiting -= AdmobController_OnRewardedAdsLoadingWaiting;
		AdmobController.OnRewardedAdsLoadingFinished -= AdmobController_OnRewardedAdsLoadingFinished;
	}

	public void ChangeAlpha(float f)
	{
		m_CanvasGroup.alpha = f;

		if (f >= 1f)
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

	private void AdmobController_OnRewardedAdsLoadingFinished(bool isLoadingSuccesful)
	{
		ChangeAlpha(0f);

		if (m_LoadingIndicatorTween != null && m_LoadingIndicatorTween.IsPlaying())
		{
			m_LoadingIndicatorTween.Kill();
		}
	}

	private void AdmobController_OnRewardedAdsLoadingWaiting()
	{
		ChangeAlpha(1f);

		// The old tween is killed before a new one is assigned, so repeated waiting events do not
		// stack spins; the new tween turns the indicator a full circle every 2 seconds, looping
		// forever at constant speed.
		m_LoadingIndicatorTween.Kill();
		m_LoadingIndicatorTween = m_LoadingIndicator.transform.DORotate(new Vector3(0f, 0f, -360f), 2f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
	}
}
