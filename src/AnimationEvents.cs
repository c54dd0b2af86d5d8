/*
 * Passes an animation's OnAnimaEnd call on to OnAnimationEnd subscribers, and skips it when there
 * are none.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
    public event OnAnimationEndHandler OnAnimationEnd;

    public void OnAnimaEnd()
    {
        if (OnAnimationEnd != null)
            OnAnimationEnd();
    }

    public delegate void OnAnimationEndHandler();
}
