/*
 * Plays the balloon blast sound event on the attached AudioSource each time OrderObjectController
 * raises OnBallonBlast while this component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BalloonBlastAudio : MonoBehaviour
{
    [SerializeField]
    private SimpleAudioEvent ballonBlastEvent;

    private AudioSource audioSource = null;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        OrderObjectController.OnBallonBlast += OrderObjectController_OnBallonBlast;
    }

    /// <summary>
    /// The event is static, so unsubscribing here keeps a disabled or destroyed component from
    /// still being called.
    /// </summary>
    private void OnDisable()
    {
        OrderObjectController.OnBallonBlast -= OrderObjectController_OnBallonBlast;
    }

    private void OrderObjectController_OnBallonBlast()
    {
        ballonBlastEvent.Play(audioSource);
    }
}
