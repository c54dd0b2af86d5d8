/*
 * Drives a thrown ball. When it hits an object carrying a BallGameTarget, that object is hidden,
 * the ball's collider is turned off and OnBallHit fires. Once checkFalling is set, the ball
 * compares its height from frame to frame. At its first downward step it stops checking, disables
 * its collider and drops its parent's SortingGroup to order 0. ResetBall restores the spawn state
 * and stops any running scale-down tween.
 */
using DG.Tweening;
using UnityEngine;

public class BallGameBall : MonoBehaviour
{
    public event System.Action<BallGameBall> OnBallHit = (a) => { };
    public bool checkFalling;

    /// <summary>
    /// Sentinel far below play space, so the first CheckFalling after a reset does not count as a
    /// drop.
    /// </summary>
    float oldY = -1000;

    Tweener scaleDownTweener;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision != null)
        {
            if (collision.gameObject.GetComponent<BallGameTarget>())
            {
                collision.gameObject.SetActive(false);
                Collider2DState(false);
                OnBallHit(this);
            }
        }
    }
    void Update()
    {
        if (checkFalling)
        {
            CheckFalling();
        }
        // Runs every frame whatever the falling state, so a ball above y = -1 is drawn at order
        // -2, replacing the orders set by ResetBall or BallFalling.
        if (transform.position.y > -1)
        {
            SetSortingOrder(-2);
        }
    }
    public void Collider2DState(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }
    public void ResetBall()
    {
        checkFalling = false;
        Collider2DState(true);
        SetSortingOrder(2);
        oldY = -1000;
        transform.localScale = Vector3.one;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // Stops the one-second shrink started by AnimateScaleDown so it cannot undo the scale just
        // reset.
        if (scaleDownTweener != null && scaleDownTweener.IsPlaying())
        {
            scaleDownTweener.Kill();
        }
    }

    public void AnimateScaleDown()
    {
        scaleDownTweener = transform.DOScale(Vector2.one * 0.3f, 1);
    }

    void CheckFalling()
    {
        // Positive only when the ball moved down since the last frame; e.g. oldY 2.5 and y 2.4
        // give 0.1, which ends the rising phase.
        if (oldY - transform.position.y > 0)
        {
            BallFalling();
        }
        oldY = transform.position.y;
    }
    void BallFalling()
    {
        checkFalling = false;
        Collider2DState(false);
        SetSortingOrder(0);
    }
    void SetSortingOrder(int order)
    {
        // The ball's parent must carry a SortingGroup.
        transform.parent.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = order;
    }
}
