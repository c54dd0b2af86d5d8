/*
 * Plays a countdown tick through one AudioSource on every countdown change and silences that
 * source when the game completes. Each tick selects an entry of the configured event by index.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CountdownAudio : MonoBehaviour
{
    [SerializeField]
    private SimpleAudioEvent countdownAudioEvent;

    private AudioSource audioSource = null;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        UICountDownController.OnCountDownTimeChanged += UICountDownController_OnCountDownTimeChanged;
        GameController.OnGameCompleted += GameController_OnGameCompleted;
    }

    private void OnDisable()
    {
        UICountDownController.OnCountDownTimeChanged -= UICountDownController_OnCountDownTimeChanged;
        GameController.OnGameCompleted -= GameController_OnGameCompleted;
    }

    private void UICountDownController_OnCountDownTimeChanged(int countdownNumber)
    {
        // A value above 1 uses index 1, and 1 or below uses index 0, so a countdown of 3, 2, 1
        // plays index 1, 1, 0.
        if (countdownNumber > 1)
        {
            countdownAudioEvent.PlayGivenIndex(audioSource, 1);
        }
        else
        {
            countdownAudioEvent.PlayGivenIndex(audioSource, 0);
        }
    }

    /// <summary>
    /// This runs for every ending type, and the stop is skipped when nothing is playing.
    /// </summary>
    private void GameController_OnGameCompleted(FirebaseGameInfo obj)
    {
        if(audioSource.isPlaying)
        {
            countdownAudioEvent.Stop(audioSource);
        }
    }
}
