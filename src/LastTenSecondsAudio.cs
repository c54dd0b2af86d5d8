/*
 * Starts the last-ten-seconds warning sound when the timer enters its final ten seconds, stops it
 * when that phase ends early, and pauses and resumes it with the game. The hasPaused flag links
 * each pause to its later resume.
 */
using UnityEngine;

public class LastTenSecondsAudio : MonoBehaviour
{
    [SerializeField]
    private SimpleAudioEvent lastTenSecondsEvent;

    private bool hasPaused = false;

    private AudioSource audioSource = null;


    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        TimerController.LastTenSecondEntered += TimerController_LastTenSecondEntered;
        TimerController.LastTenSecondForceEnd += TimerController_LastTenSecondForceEnd;
        GameController.OnGamePauseStateChanged += GameController_OnGamePauseStateChanged;
    }

    private void OnDisable()
    {
        TimerController.LastTenSecondEntered -= TimerController_LastTenSecondEntered;
        TimerController.LastTenSecondForceEnd -= TimerController_LastTenSecondForceEnd;
        GameController.OnGamePauseStateChanged -= GameController_OnGamePauseStateChanged;
    }

    private void TimerController_LastTenSecondEntered()
    {
        lastTenSecondsEvent.Play(audioSource);
    }

    private void TimerController_LastTenSecondForceEnd()
    {
        lastTenSecondsEvent.Stop(audioSource);
    }

    /// <summary>
    /// A resume unpauses only if this handler did the pause, so a sound that was not playing at
    /// pause time stays silent. A second pause leaves the flag set, because a paused source reports
    /// isPlaying as false.
    /// </summary>
    private void GameController_OnGamePauseStateChanged(bool isPaused)
    {
        if (isPaused)
        {
            if(audioSource.isPlaying)
            {
                audioSource.Pause();
                hasPaused = true;
            }
        }
        else
        {
            if(hasPaused)
            {
                audioSource.UnPause();
                hasPaused = false;
            }
        }
    }
}
