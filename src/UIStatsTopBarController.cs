/*
 * Shows or hides the stats top bar by setting its canvas group alpha. Only full alpha (1 or more)
 * makes it block raycasts and take input; any lower value turns both off.
 */
using UnityEngine;

public class UIStatsTopBarController : MonoBehaviour, ICanvasHolder
{
    public enum BottomTypes
    {
        Score,
        Compare,
        Games,
        Progress
    }

    [SerializeField] private CanvasGroup m_CanvasGroup;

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
}
