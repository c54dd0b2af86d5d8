/*
 * Lays out the workout page and starts workout loading. Each full-alpha showing applies the
 * current premium status, and a premium-activation event applies it again. A workout item click
 * hands its type to the loading area. Both event subscriptions exist only while the component is
 * enabled.
 */
using UIAnimations;
using UnityEngine;
using UnityEngine.UI;
public class UIWorkOutController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private GameObject m_DailyWorkoutItem;

    [SerializeField] private RectTransform m_BottomPartRectTransform;
    [SerializeField] private RectTransform m_ScrollContentRectTransform;
    [SerializeField] private UIWorkoutLoadingArea m_WorkoutLoadingArea;
    /// <summary>
    /// Only index 0 of these height arrays is read, so each needs at least one element.
    /// </summary>
    [SerializeField] private float[] m_BottomSizes;
    [SerializeField] private float[] m_ScrollSizes;

    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        UIWorkoutItemButton.OnItemClicked += UIWorkoutItemButton_OnItemClicked;
    }
    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
        UIWorkoutItemButton.OnItemClicked -= UIWorkoutItemButton_OnItemClicked;
    }

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;
        
        if (f >= 1)
        {
            // Applies the current premium status each time the page is shown, in addition to the
            // premium-activation event.
            FirebaseController_OnPremiumActive(FirebaseController.Instance.IsPremiumUser);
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
    /// Both branches set the same heights from index 0 and keep the current widths. Only the
    /// non-premium branch activates the daily workout item; the premium branch leaves its active
    /// state as it is.
    /// </summary>
    private void FirebaseController_OnPremiumActive(bool isPremium)
    {
        if (isPremium)
        {
            m_BottomPartRectTransform.sizeDelta = new Vector2(m_BottomPartRectTransform.sizeDelta.x, m_BottomSizes[0]);

            m_ScrollContentRectTransform.sizeDelta = new Vector2(m_ScrollContentRectTransform.sizeDelta.x, m_ScrollSizes[0]);
        }
        else
        {
            m_DailyWorkoutItem.gameObject.SetActive(true);
            
            m_BottomPartRectTransform.sizeDelta = new Vector2(m_BottomPartRectTransform.sizeDelta.x, m_BottomSizes[0]);
            
            m_ScrollContentRectTransform.sizeDelta = new Vector2(m_ScrollContentRectTransform.sizeDelta.x, m_ScrollSizes[0]);
        }
    }

    /// <summary>
    /// Hands the clicked workout type to the loading area, which shows the loading state for it.
    /// </summary>
    private void UIWorkoutItemButton_OnItemClicked(WorkoutTypes workoutType)
    {
        m_WorkoutLoadingArea.ShowLoading(workoutType);
    }
}
