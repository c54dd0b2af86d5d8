/*
 * Animates score gains reported by GameController. A "+N" label starts at (0,−120) at scale 1.2
 * and, over one second, moves to the anchor origin while shrinking to 1. Only when the label lands
 * is the total label updated. Updates that arrive mid-flight are added to waitingScore and shown
 * as part of the next "+N". latestTotal always holds the newest total, so the landing shows the
 * most recent score.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreListener : MonoBehaviour {

    [SerializeField]
    private Text m_ScoreText, m_AdditionalText;
    private RectTransform m_AdditionalTextRect;
    private Vector2 _additionalTextStartingVec = new Vector2(0, -120);
    private bool _isAnimating = false;
    private float _animationTime = 1f;
    private int waitingScore = 0;
    private int latestTotal = 0;

    private void Awake()
    {
        m_AdditionalTextRect = m_AdditionalText.GetComponent<RectTransform>();
        m_AdditionalText.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        GameController.OnGameScoreUpdated += GameController_OnGameScoreUpdated;
    }
    private void OnDisable()
    {
        GameController.OnGameScoreUpdated -= GameController_OnGameScoreUpdated;
    }

    private void GameController_OnGameScoreUpdated(int additional, int total)
    {
        latestTotal = total;
        // A total of zero is written at once with no "+N" flight.
        if (total == 0)
        {
            m_ScoreText.text = total.ToString();
            return;
        }

        if(!_isAnimating)
        {
            _isAnimating = true;

            // This folds in points from updates that came during the previous flight: with +10
            // flying, +5 and +7 arriving make waitingScore 12, and a later +3 shows "+15".
            additional += waitingScore;
            waitingScore = 0;

            m_AdditionalText.gameObject.SetActive(true);
            m_AdditionalText.text = "+" + additional;
            m_AdditionalTextRect.anchoredPosition = _additionalTextStartingVec;
            m_AdditionalTextRect.transform.localScale = new Vector3(1.2f, 1.2f);
            m_AdditionalTextRect.transform.DOScale(new Vector3(1f, 1f), _animationTime);
            m_AdditionalTextRect.DOAnchorPos(Vector2.zero, _animationTime).OnComplete(()=>
            {
                // This reads latestTotal at landing rather than the total passed in, so any totals
                // reported during the flight are covered.
                m_ScoreText.text = latestTotal.ToString();
                m_AdditionalText.gameObject.SetActive(false);
                _isAnimating = false;
            });
        }
        else
        {
            waitingScore += additional;
        }
    }
}
