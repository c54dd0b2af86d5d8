/*
 * Plays one of two configured sound events on this object's own AudioSource each time an answer is
 * reported as correct or wrong, and listens only while the component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AnswerResultAudio : MonoBehaviour
{
    [SerializeField]
    private SimpleAudioEvent correctAnswerEvent;
    [SerializeField]
    private SimpleAudioEvent wrongAnswerEvent;

    private AudioSource audioSource = null;

    /// <summary>
    /// Awake runs before OnEnable, so the source is cached before any answer event can arrive.
    /// </summary>
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        CorrectWrongIndicatorController.OnAnswerGiven += CorrectWrongIndicatorController_OnAnswerGiven;
    }

    private void OnDisable()
    {
        CorrectWrongIndicatorController.OnAnswerGiven -= CorrectWrongIndicatorController_OnAnswerGiven;
    }

    private void CorrectWrongIndicatorController_OnAnswerGiven(bool isCorrect)
    {
        if(isCorrect)
        {
            correctAnswerEvent.Play(audioSource);
        }
        else
        {
            wrongAnswerEvent.Play(audioSource);
        }
    }
}
