/*
 * Drives one memory card. ToggleImage flips the picture on and off, and MoveToTargetPosition
 * starts an eased move of local position and scale that Update runs for one second.
 */
using UnityEngine;
using DG.Tweening;

public class MemoryCardController : MonoBehaviour {

    public SpriteRenderer image_sprite_renderer;
    public SpriteRenderer frame_sprite_renderer;

    public Sprite dark_frame_sprite;

    public Animator light_frame_animator;

    Vector3 target_position;
    Vector3 target_scale;
    bool is_moving_target;
    float movement_timer;

    /// <summary>
    /// Cards start shown, so the first ToggleImage hides the image.
    /// </summary>
    bool is_showing = true;

    private void Start() {
        
    }

    private void Update() {
        if (is_moving_target && movement_timer < 1) {
            movement_timer += Time.deltaTime;
            // Covers 40% of the remaining gap each frame, so the easing speed depends on frame
            // rate; after one second of deltaTime it stops wherever it is.
            transform.localScale = Vector3.Lerp(transform.localScale, target_scale, 0.4f);
            transform.localPosition = Vector3.Lerp(transform.localPosition, target_position, 0.4f);
        }
    }

    public void ToggleImage () {
        is_showing = !is_showing;
        image_sprite_renderer.enabled = is_showing;
        if(is_showing) {
            light_frame_animator.enabled = true;
            light_frame_animator.Play (0);
        } else {
            light_frame_animator.StopPlayback();
            light_frame_animator.enabled = false;
            frame_sprite_renderer.sprite = dark_frame_sprite;

        }
    }

    public void MoveToTargetPosition (Vector3 target, Vector3 _target_scale) {
        target_scale = _target_scale;
        target_position = target;
        movement_timer = 0;
        is_moving_target = true;
    }


}
