/*
 * Runs the countdown before a game. SetCountdownAndStart waits a real-time delay in a coroutine,
 * and FixedUpdate then advances a counter. Each time a new whole second begins it raises
 * OnCountDownTimeChanged and starts a rotation tween, and once the counter passes the total it
 * raises OnComplete. Pausing through GameController freezes the counter and the stored tween; quit
 * or restart cancel everything and hide the number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UICountDownController : MonoBehaviour
{
    [SerializeField] private RectTransform m_CountdownHolderRect;
    [SerializeField] private Text m_CountdownText;
    [SerializeField] private float m_YPos;

    private DG.Tweening.Tween countdownAnimationTween;
    private float defaultYPos;
    /// <summary>
    /// Length of the first rotation; each of the three settle rotations after it takes half of
    /// this.
    /// </summary>
    private float animationTime = .4f;
    private float delayTime = 1.4f;
    /// <summary>
    /// Z angle of the first rotation, after which the number appears.
    /// </summary>
    private float startValue = -180;
    private float midValue;
    /// <summary>
    /// Overshoot on either side of midValue used for the settle wobble.
    /// </summary>
    private float midValueExtra = 10;
    private Vector3 defaultScaleValue;
    private DG.Tweening.Tween countdownTween;

    /// <summary>
    /// Static events shared by all instances, starting with empty handlers so they can be raised
    /// without null checks.
    /// </summary>
    public static event Action OnComplete = () => { };
    public static event Action<int> OnCountDownTimeChanged = (int a) => { };
    private Coroutine countdownTimerCO;
    private bool _isGamePaused;
    private bool isCountingDown;
    private float counter;
    private int countdownAmount;
    private int latestTime;

    private void Awake() 
    {
        // Saves the holder's starting Y and scale so HideCountdownt can restore them after each
        // animation.
        defaultYPos = m_CountdownHolderRect.anchoredPosition.y;
        defaultScaleValue = m_CountdownHolderRect.transform.localScale;
        HideCountdownt();
    }
    private void OnEnable() 
    {
        GameController.OnGamePauseStateChanged      += GameController_OnGamePauseStateChanged;
        UIQuitGameButton.OnQuitGameClicked          += UIQuitGameButton_OnQuitGameClicked;
        UIRestartGameButton.OnRestartClicked        += UIRestartGameButton_OnRestartClicked;
    }
    

    private void OnDisable() 
    {
        GameController.OnGamePauseStateChanged      -= GameController_OnGamePauseStateChanged;
        UIQuitGameButton.OnQuitGameClicked          -= UIQuitGameButton_OnQuitGameClicked;
        UIRestartGameButton.OnRestartClicked        -= UIRestartGameButton_OnRestartClicked;
    }

    private void FixedUpdate() 
    {
        // Nothing advances until the start coroutine sets isCountingDown, and a pause stops both
        // the display and the counter.
        if (!_isGamePaused && isCountingDown)
        {
            // Example with countdownAmount 3: 3 shows once counter exceeds 0, 2 once it exceeds 1,
            // and 1 once it exceeds 2. The step that pushes counter past 3 ends the countdown
            // before a floor below 0 is ever checked, so 0 never shows.
            var showingTime = countdownAmount - counter;
            if (Mathf.FloorToInt(showingTime) < latestTime)
            {
                CountDownShowingAnimation(latestTime);
                latestTime--;
            }

            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the counter grows
            // in fixed-step increments.
            counter += Time.deltaTime;
            
            // Strictly greater, so the countdown ends on the first step past the total; OnComplete
            // fires before the holder is hidden.
            if(counter > countdownAmount) // End of the countdown
            {
                isCountingDown = false;
                OnComplete();
                HideCountdownt();
            }
        }
    }
    /// <summary>
    /// The delayTime parameter hides the field of the same name. Progress is reset and counting
    /// stays off until the coroutine's delay has passed.
    /// </summary>
    public void SetCountdownAndStart(int _countdownAmount, float delayTime)
    {
        latestTime = _countdownAmount;           
        countdownAmount = _countdownAmount;
        
        isCountingDown = false;
        counter = 0;
        countdownTimerCO = StartCoroutine(CountdownTimer(delayTime));
    }

    /// <summary>
    /// Puts the holder back at its saved Y and scale and deactivates it, ready for the next number.
    /// </summary>
    private void HideCountdownt()
    {
        m_CountdownHolderRect.anchoredPosition = new Vector2(m_CountdownHolderRect.anchoredPosition.x, defaultYPos);
        m_CountdownHolderRect.transform.localScale = defaultScaleValue;
        m_CountdownHolderRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores time scale. Clearing the paused flag here lets a countdown
    /// run again after TerminateCounting has set it.
    /// </summary>
    private IEnumerator CountdownTimer(float delay)
    {
        _isGamePaused = false;
        yield return new WaitForSecondsRealtime(delay);
        isCountingDown = true;
    }
    
    /// <summary>
    /// Raises the time-changed event at once, then chains rotations on this object's transform.
    /// First it spins to startValue; then the holder is reset, shown with the number, and rocked to
    /// midValue minus and then plus midValueExtra before settling on midValue. Only the first tween
    /// is kept in countdownTween, so pausing or killing reaches only that stage.
    /// </summary>
    private void CountDownShowingAnimation(int number)
    {
        OnCountDownTimeChanged(number);

        countdownTween = transform.DORotate(new Vector3(0, 0, startValue), animationTime, RotateMode.FastBeyond360).OnComplete(() => 
        {
            HideCountdownt();
            m_CountdownHolderRect.gameObject.SetActive(true);
            m_CountdownText.text = number.ToString();
            
            transform.DORotate(new Vector3(0, 0, midValue - midValueExtra), animationTime / 2, RotateMode.FastBeyond360).OnComplete(() => 
            {
                transform.DORotate(new Vector3(0, 0, midValue + midValueExtra), animationTime / 2, RotateMode.Fast).OnComplete(() => 
                {
                    transform.DORotate(new Vector3(0, 0, midValue), animationTime / 2, RotateMode.Fast);
                });
            });
        });
    }


    /// <summary>
    /// Follows the game's pause state. The stored tween is paused only while it is playing and
    /// resumed only while it is paused and not yet complete, because TogglePause flips whatever
    /// state the tween is in.
    /// </summary>
    private void GameController_OnGamePauseStateChanged(bool isPaused)
    {
        _isGamePaused = isPaused; 
        if(countdownTween != null)
        {
            if (_isGamePaused)            
            {
                if (countdownTween.IsPlaying()) countdownTween.TogglePause();                            
            }
            else
            {
                if (!countdownTween.IsPlaying() && !countdownTween.IsComplete()) countdownTween.TogglePause();
            }
        }
    }


    /// <summary>
    /// Shared by quit and restart. It sets the paused flag so FixedUpdate does nothing, clears
    /// progress, kills the stored tween, hides the holder and stops the pending start coroutine.
    /// </summary>
    private void TerminateCounting()
    {
        // Initially Hide
        _isGamePaused = true;
        isCountingDown = false;
        counter = 0;
        if (countdownTween != null)
            countdownTween.Kill();

        HideCountdownt();
        if (countdownTimerCO != null)
            StopCoroutine(countdownTimerCO);
    }

    private void UIQuitGameButton_OnQuitGameClicked()
    {
        TerminateCounting();
    }
    private void UIRestartGameButton_OnRestartClicked()
    {
        TerminateCounting();
    }
}
