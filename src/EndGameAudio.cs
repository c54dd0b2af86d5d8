/*
 * Plays the end-game sound event on the attached AudioSource when GameController reports that the
 * game has finished.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EndGameAudio : MonoBehaviour
{
    [SerializeField]
    private SimpleAudioEvent endGameAudioEvent;

    private AudioSource audioSource = null;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        GameController.OnGameCompleted += GameController_OnGameCompleted;
    }

    private void OnDisable()
    {
        GameController.OnGameCompleted -= GameController_OnGameCompleted;
    }

    private void GameController_OnGameCompleted(FirebaseGameInfo gameInfo)
    {
        // OnGameCompleted carries an ending type, and any type other than GameCompleted plays
        // nothing here.
        if(gameInfo.GameEndingType == FirebaseGameInfo.GameEndTypes.GameCompleted)
        {
            endGameAudioEvent.Play(audioSource);
        }
    }
}
