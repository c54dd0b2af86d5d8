/*
 * Pops an "xN" streak label when GameController reports a correct streak of three or more. The
 * object scales from zero to 1.5 over half a second, then collapses and the text is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIStreakListener : MonoBehaviour {

    [SerializeField]
    private Text _messageText;

    private Vector3 scaleAmount = new Vector3(1.5f, 1.5f);
    private float animationTime = 0.5f;
    private Tween tween;

    private void OnEnable()
    {
        GameController.OnCorrectStreakChanged += GameController_OnCorrectStreakChanged;
    }

    private void OnDisable()
    {
        GameController.OnCorrectStreakChanged -= GameController_OnCorrectStreakChanged;
    }

    private void ShowStreakCount(int count)
    {
        _messageText.text = "x" + count;

        if (tween != null && tween.IsPlaying())
        {
            // Killing without completing skips the old TweenCompleted, so the new pop restarts
            // from zero scale.
            tween.Kill();
        }

        transform.localScale = Vector3.zero;
        _messageText.enabled = true;
        tween = transform.DOScale(scaleAmount, animationTime).OnComplete(TweenCompleted);
    }

    private void TweenCompleted()
    {
        transform.localScale = Vector3.zero;
        _messageText.enabled = false;
    }

    private void GameController_OnCorrectStreakChanged(int count)
    {
        // Streaks of 1 and 2, and a reset to 0, show nothing; a pop already playing finishes on
        // its own.
        if(count >= 3)
        {
            ShowStreakCount(count);
        }
    }
}
