/*
 * Each frame the cup's position is made of two parts: a ground position and a lift. While moving,
 * the ground position follows an arc between the previous and the new current_position. The lift
 * eases toward lift_height or zero. Set target_position before MoveToTarget, because MoveToTarget
 * makes the old current_position the start of the arc. The reflection follows the ground position
 * only, so it does not rise with the lift.
 */
using UnityEngine;

/// <summary>
/// A cup that slides to a new place on an arc (passing the other cup of the swap) and lifts to show what is under it.
/// The ball under it is seen only while the cup is lifted.
/// </summary>
public class CupController : MonoBehaviour
{
    public GameObject reflection;
    public Vector3 current_position;
    public Vector3 target_position;
    public GameObject ball_gameobject;
    public bool has_ball;

    private Vector3 move_start;
    private float move_progress = 1;
    private float animation_speed = 1;
    private bool is_lifted;
    private float lift;

    private const float lift_height = 1.5f;
    private const float arc_height = 0.6f;
    private const float ball_height = 0.5f;

    /// <summary>
    /// is_lifted starts false, so the ball sprite starts hidden.
    /// </summary>
    private void Start()
    {
        if (ball_gameobject != null)
        {
            ball_gameobject.GetComponent<SpriteRenderer>().enabled = is_lifted;
        }
    }

    public void ToggleCup()
    {
        is_lifted = !is_lifted;
        if (ball_gameobject != null)
        {
            ball_gameobject.GetComponent<SpriteRenderer>().enabled = is_lifted;
        }
    }

    public void SetAnimationSpeed(float speed)
    {
        animation_speed = speed;
    }

    public void MoveToTarget()
    {
        move_start = current_position;
        current_position = target_position;
        move_progress = 0;
    }

    private void Update()
    {
        lift = Mathf.Lerp(lift, is_lifted ? lift_height : 0, 10 * Time.deltaTime);

        Vector3 ground_position = current_position;
        if (move_progress < 1)
        {
            // animation_speed is moves per second: at 1 a move takes one second, at 2 half a
            // second.
            move_progress = Mathf.Min(1, move_progress + Time.deltaTime * animation_speed);
            // The arc bows up when moving right and down when moving left, so the two cups of a
            // swap pass on opposite sides.
            float side = current_position.x > move_start.x ? 1 : -1;
            // The sine is 0 at both ends and 1 half way, so the offset peaks at arc_height in the
            // middle of the move.
            ground_position = Vector3.Lerp(move_start, current_position, move_progress)
                + Vector3.up * side * arc_height * Mathf.Sin(move_progress * 180 * Mathf.Deg2Rad);
        }

        transform.localPosition = ground_position + Vector3.up * lift;
        if (reflection != null)
        {
            reflection.transform.localPosition = ground_position + Vector3.down * transform.localScale.y;
        }
        if (ball_gameobject != null)
        {
            // The lift is divided by the cup's y scale and subtracted, turning it into local
            // units.
            ball_gameobject.transform.localPosition = new Vector3(0, ball_height - lift / transform.localScale.y, 10);
        }
    }
}
