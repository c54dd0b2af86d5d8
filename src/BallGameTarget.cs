/*
 * Controls a falling target. StartFalling cancels any running fall tween and starts a move to y =
 * -10 over 20 seconds after a random delay of 0 or 1 second. Update disables the collider once the
 * target drops below y = 0. ResetTarget restores the scale captured in Start and re-enables the
 * collider.
 */
using DG.Tweening;
using UnityEngine;

public class BallGameTarget : MonoBehaviour
{
    Tweener downTweener;
    /// <summary>
    /// A Vector2 keeps only x and y, so writing it back to localScale sets z to 0.
    /// </summary>
    Vector2 originalScale = Vector2.one;
    // Start is called before the first frame update
    void Start()
    {
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y < 0)
        {
            ColliderState(false);
        }
    }

    public void StartFalling()
    {
        if (downTweener != null && downTweener.IsPlaying())
        {
            downTweener.Kill();
        }

        // The integer overload of Random.Range excludes 2, so the delay is 0 or 1 second.
        downTweener = transform.DOMoveY(-10, 20).SetDelay(Random.Range(0, 2));
    }

    public void ColliderState(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }
    public void ResetTarget()
    {
        transform.localScale = originalScale;
        ColliderState(true);
    }
}
