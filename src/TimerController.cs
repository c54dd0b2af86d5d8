/*
 * Countdown clock shown as mm:ss. SetClock sets the duration, and StartClock runs a coroutine that
 * derives the remaining whole seconds from real time, extended by extra time and time spent
 * paused. It raises static events on entering the last ten seconds and at zero, calls TimeOut at
 * zero, and stops when the game ends, completes or is replayed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class TimerController : MonoBehaviour {
    int _seconds = 60;

    private int _extraSeconds = 0;

    public int precision_timer;
    public Text textMesh;
    [SerializeField]
    private Text additionalTimeText;
    public int pulse_every = 0;

    Vector2 _additionalTimeTextEndVec = new Vector2(0f, -120f);  
    float _animationTime = 1f;
    public float pulse_extra_timer = 0;

    private float pulse_timer = 0;
    private int is_moving = 0;
    private bool is_hidden = false;
    public bool automatic_pulse = true;
    private RectTransform rectTransform;
    private Vector2 initial_position;

    private bool is_danger_music_used = false;
    [SerializeField]
    private Text timer_inside_image;
    private int danger_level = 0;

    public Color[] danger_colors;

    private int extra_time;
    public int show_extra_time_timer;

    /// <summary>
    /// Initialised with empty delegates, so raising them needs no null check.
    /// </summary>
    public static event Action LastTenSecondEntered = delegate { };
    public static event Action LastTenSecondForceEnd = delegate { };

    public int Seconds {
        get {
            return _seconds;
        }
    }

    private void Awake() {
        additionalTimeTextRect = additionalTimeText.GetComponent<RectTransform>();
        additionalTimeText.gameObject.SetActive(false);
    }

    private void Start () {
        rectTransform = transform as RectTransform;
        initial_position = rectTransform.anchoredPosition;
    }

    /// <summary>
    /// Must run before StartClock, which reads _seconds once as the countdown length.
    /// </summary>
    public void SetClock(int duration = 60) {
        _seconds = duration;
        danger_level = 0;
        _extraSeconds = 0;

        // danger_colors needs at least three entries, since danger_level is set to 0 or 2.
        timer_inside_image.color = danger_colors[danger_level];
        UpdateText ();
    }

    private void OnEnable() {
        // Subscribing on enable and removing on disable keeps the static events from calling a
        // disabled timer.
        GameController.OnGameCompleted += GameController_OnGameCompleted;
        GameController.OnGameReplayRequested += GameController_OnGameReplayRequested;
    }

    private void OnDisable() {
        GameController.OnGameCompleted -= GameController_OnGameCompleted;
        GameController.OnGameReplayRequested -= GameController_OnGameReplayRequested;
    }

    Coroutine clockCoroutine;
    public void StartClock() {
        clockCoroutine = StartCoroutine (ClockProcess ());
    }

    private void Update () {
        if(GameController.instance.IsGamePaused == false) {
            // && binds tighter than ||, so the condition reads (pulse_every != 0 && pulse_timer >
            // 0) || pulse_extra_timer > 0. The image colour follows danger_level only here and in
            // SetClock.
            if (pulse_every != 0 && pulse_timer > 0 || pulse_extra_timer > 0) {
                timer_inside_image.color = danger_colors[danger_level];
                pulse_timer -= Time.deltaTime;
                pulse_extra_timer -= Time.deltaTime;
            }
        }
    }

    IEnumerator ClockProcess() {
        float durationTime = _seconds;
        // Real time is used, so Time.timeScale does not slow the clock; pauses come only from
        // IsGamePaused.
        float clockStartingTime = Time.realtimeSinceStartup;
        float clockEndTime = Time.realtimeSinceStartup + durationTime;
        
        float pauseWaitingTime = 0f;
        float pauseStartingTime = 0f;
        float pauseEndingTime = 0f;

        bool latestGamePauseState = GameController.instance.IsGamePaused;

        while (true) {
            // Pause transitions are only seen every 0.05 s; a finished pause adds its whole length
            // to pauseWaitingTime.
            if (latestGamePauseState != GameController.instance.IsGamePaused) {
                latestGamePauseState = GameController.instance.IsGamePaused;
                if (GameController.instance.IsGamePaused) {
                    pauseStartingTime = Time.realtimeSinceStartup;
                } else {
                    pauseEndingTime = Time.realtimeSinceStartup;
                    pauseWaitingTime += pauseEndingTime - pauseStartingTime;
                }
            }

            if(GameController.instance.IsGamePaused == false) {
                // For example, a 60 s clock with 30 s of real time elapsed, 10 s extra and 5 s
                // paused gives 60 − 30 + 10 + 5 = 45. The cast truncates, so 0.7 s left already
                // reads 0 and times out.
                _seconds = (int)Mathf.Max((clockEndTime - Time.realtimeSinceStartup) + _extraSeconds + pauseWaitingTime, 0);
                precision_timer = 9;
                UpdateText ();

                if (_seconds <= 10)
                    danger_level = 2; 
                else
                    danger_level = 0;

                // Reset when extra time lifts the clock above ten seconds, so LastTenSecondEntered
                // fires again on the next crossing.
                if(_seconds > 10 && is_danger_music_used) {
                    is_danger_music_used = false;
                } else if (_seconds <= 10  && !is_danger_music_used) {
                    is_danger_music_used = true;
                    LastTenSecondEntered();
                } 

                if (_seconds <= 0) {
                    LastTenSecondForceEnd();
                    is_danger_music_used = false;

                    GameController.instance.TimeOut();
                    show_extra_time_timer = -1;
                    UpdateText ();
                    break;
                }
            }

            yield return new WaitForSecondsRealtime(0.05f);
            // Checked after each wait, so an ended game stops the loop without calling TimeOut.
            if(GameController.instance.IsGameEnd == true) {
                break;
            }
        }
    }

    void UpdateText() {
        if (_seconds < 0) {
            textMesh.text = "00:00";
        } else {
			// Only the minutes and seconds parts are shown: 75 gives 01:15, and hours are dropped,
			// so 3725 gives 02:05.
			TimeSpan t = TimeSpan.FromSeconds (_seconds);
			int minute = t.Minutes;
			int second = t.Seconds;

			textMesh.text = string.Format("{0}:{1}", minute.ToString("00"), second.ToString("00"));
        }
    }

    public void AddExtraTime(int seconds) {
        // The added seconds reach _seconds on the coroutine's next tick, within 0.05 s of real
        // time.
        OnAdditionalTimeUpdated(seconds);     //For Animation
        _extraSeconds += seconds;
        extra_time = seconds;
        show_extra_time_timer = 1;
        // Starts a one-second colour refresh in Update, which only counts this timer down when
        // pulse_every is non-zero.
        pulse_timer = 1;
    }

    #region AdditionalTimeAnimation
    private RectTransform additionalTimeTextRect;
    private bool _isAnimating = false;
    private Tween anchorPosTween;
    private Tween scaleTransformTween;

    private void OnAdditionalTimeUpdated(int additional) {
        // In tutorial mode no label is shown, but AddExtraTime still adds the time.
        if (GameController.instance.tutorial_mode) {
            return;
        }

        // A running animation is killed and restarted; Kill without completing skips OnComplete,
        // so the old tween does not hide the new label.
        if (_isAnimating) {
            if (anchorPosTween != null && anchorPosTween.IsPlaying()) {
                anchorPosTween.Kill();
            }

            if (scaleTransformTween != null && scaleTransformTween.IsPlaying()) {
                scaleTransformTween.Kill();
            }

            _isAnimating = false;
        }

        if (!_isAnimating) {
            _isAnimating = true;
            additionalTimeText.gameObject.SetActive(true);
            additionalTimeText.text = string.Empty + additional;
            additionalTimeTextRect.anchoredPosition = Vector2.zero;
            additionalTimeTextRect.transform.localScale = new Vector3(1f, 1f);
            scaleTransformTween = additionalTimeTextRect.transform.DOScale(new Vector3(1.2f, 1.2f), _animationTime);
            // Snapping is on, so the label moves in whole units to (0, -120) over one second while
            // growing to 1.2 times its size.
            anchorPosTween = additionalTimeTextRect.DOAnchorPos(_additionalTimeTextEndVec, _animationTime, true).OnComplete(OnDoAncorPosTweenEnds);
        }
    }

    private void OnDoAncorPosTweenEnds() {
        additionalTimeText.gameObject.SetActive(false);
        _isAnimating = false;
    }

    #endregion

    #region Local Event Hanlders
    /// <summary>
    /// On game completed, stop clock and stop even check loop.
    /// </summary>
    private void GameController_OnGameCompleted(FirebaseGameInfo obj) {
        StopCoroutine(clockCoroutine);
    }

    /// <summary>
    /// On game replay requested, stop clock and event check loop.
    /// </summary>
    private void GameController_OnGameReplayRequested(FirebaseGameInfo obj) {
        StopCoroutine(clockCoroutine);
    }
    #endregion
}
