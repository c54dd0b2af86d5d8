/*
 * Animates the login page when it becomes fully visible and resets it when hidden: the skill items
 * start one after another, then a graph fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILoginPageController : MonoBehaviour, ICanvasHolder {

	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private List<UILoginPageSkillItem> m_SkillItems;
	[SerializeField] private Animator m_GraphAnimator;

	void Start () {
		
	}

	public void ChangeAlpha(float f)
	{
		m_CanvasGroup.alpha = f;

		if (f >= 1f)
		{
			m_CanvasGroup.blocksRaycasts = true;
			m_CanvasGroup.interactable = true;

			StartAnimation();
		}
		else
		{
			m_CanvasGroup.blocksRaycasts = false;
			m_CanvasGroup.interactable = false;

			ResetAnimation();
		}
	}

	private void StartAnimation()
	{
		StartCoroutine(AnimationIE());
	}

	private void ResetAnimation()
	{
		// Stopping the coroutines first halts a half-run sequence, so no item starts again after
		// the reset.
		StopAllCoroutines();
		foreach (var item in m_SkillItems)
		{
			item.ResetAnimation();
		}

		m_GraphAnimator.SetBool("isHiding", true);
	}

	private IEnumerator AnimationIE()
	{
		foreach (var item in m_SkillItems)
		{
			item.StartAnimation();
			// Each item starts 0.5 seconds after the previous one, and the graph begins only after
			// the last wait.
			yield return new WaitForSeconds(0.5f);
		}

		m_GraphAnimator.speed = 0.5f;
		m_GraphAnimator.SetBool("isHiding", false);
		m_GraphAnimator.SetTrigger("startFilling");
	}
}
