/*
 * Lays out the per-category items of the games stats panel each time it is enabled, and refreshes
 * their values on show and on a premium change.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainMenuStatsGamesController : MonoBehaviour, ICanvasHolder {

	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private List<UIMainMenuStatsGamesGameTypeItem> m_GameTypes;
	[SerializeField] private GameObject m_PremiumLockObject;
	[SerializeField] private RectTransform m_ScrollContentRect;
	private void OnEnable()
	{
		FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
		SetCategoryItems();
	}
	
	private void OnDisable()
	{
		FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
	}

	public void ChangeAlpha(float f)
	{
		m_CanvasGroup.alpha = f;

		if (f >= 1f)
		{
			SetValues();

			m_CanvasGroup.blocksRaycasts = true;
			m_CanvasGroup.interactable = true;
		}
		else
		{
			m_CanvasGroup.blocksRaycasts = false;
			m_CanvasGroup.interactable = false;
		}
	}

	private void SetCategoryItems()
	{
		float total = 0;

		foreach (var item in m_GameTypes)
		{
			// Items are stacked downward: each is placed at the running total, and then the value
			// its SetItem returns is added. Example: returns of 200 and 150 place the items at 0
			// and -200 and make the content 350 high.
			item.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -total);

			total += item.SetItem();
		}

		m_ScrollContentRect.sizeDelta = new Vector2(0f, total);
	}

	private void SetValues()
	{
		m_PremiumLockObject.SetActive(!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser);

		foreach (var item in m_GameTypes)
		{
			item.UpdateValues();
		}
	}

	private void FirebaseController_OnPremiumActive(bool result)
	{
		SetValues();
	}
}
