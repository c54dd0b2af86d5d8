using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the right or the wrong mark for a moment after each answer and tells listeners (sounds) about it.
/// </summary>
public class CorrectWrongIndicatorController : MonoBehaviour
{
    public static event Action<bool> OnAnswerGiven = delegate { };

    [SerializeField] private GameObject m_CorrectIndicator;
    [SerializeField] private GameObject m_WrongIndicator;
    [SerializeField] private float m_ShowTime = 0.5f;

    /// <param name="result">0: right answer, 1: wrong answer</param>
    public void ShowResult(int result)
    {
        bool is_correct = result == 0;
        m_CorrectIndicator.SetActive(is_correct);
        m_WrongIndicator.SetActive(!is_correct);
        StopAllCoroutines();
        StartCoroutine(HideAfter(m_ShowTime));
        OnAnswerGiven(is_correct);
    }

    private IEnumerator HideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        m_CorrectIndicator.SetActive(false);
        m_WrongIndicator.SetActive(false);
    }
}
