/*
 * Plays the same button sound event for every generic UI button click and for every game item
 * selection, whether it is raised by UIFreeGameItem or by UIGameItem, including its non-premium
 * selection event.
 */
using UnityEngine;

/// <summary>
/// Handles UI button clicks with audio feedback
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class UIButtonAudio : MonoBehaviour
{
    [SerializeField]
    private SimpleAudioEvent uiButtonEvent;

    private AudioSource audioSource = null;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        UIButtonHelper.OnUIButtonBaseClickEventTriggered += UIButtonHelper_OnUIButtonBaseClickEventTriggered;
        UIFreeGameItem.OnGameItemSelected += UIFreeGameItem_OnGameItemSelected;
        UIGameItem.OnGameItemSelected += UIGameItem_OnGameItemSelected;
        // The non-premium selection reuses the regular item handler, so both get the same sound,
        // and the removal in OnDisable must name that same handler.
        UIGameItem.OnGameItemSelectedByNonPremium += UIGameItem_OnGameItemSelected;
    }

    private void OnDisable()
    {
        UIButtonHelper.OnUIButtonBaseClickEventTriggered -= UIButtonHelper_OnUIButtonBaseClickEventTriggered;
        UIFreeGameItem.OnGameItemSelected -= UIFreeGameItem_OnGameItemSelected;
        UIGameItem.OnGameItemSelected -= UIGameItem_OnGameItemSelected;
        UIGameItem.OnGameItemSelectedByNonPremium -= UIGameItem_OnGameItemSelected;
    }

    //ClickEvents
    private void UIButtonHelper_OnUIButtonBaseClickEventTriggered()
    {
        uiButtonEvent.Play(audioSource);
    }

    /// <summary>
    /// The selected GameItem is ignored, because only the fact that a selection happened matters
    /// here.
    /// </summary>
    private void UIFreeGameItem_OnGameItemSelected(GameItem obj)
    {
        uiButtonEvent.Play(audioSource);
    }

    private void UIGameItem_OnGameItemSelected(GameItem obj)
    {
        uiButtonEvent.Play(audioSource);
    }

    private void UIStartGameController_OnStartGameClicked(GameItem obj)
    {
        uiButtonEvent.Play(audioSource);
    }
}
