/*
 * Plays short feedback animations on UI buttons: a press "pop", a failure wobble and an attention
 * pulse. The press animation on a RectTransform is a DOTween scale from half size back to one. The
 * Transform overload shrinks to 60% of the current scale and tweens back to that scale. The fail
 * and attention animations run as coroutines on this singleton, so this component must be active
 * for them to play. Each coroutine step waits for the end of one frame, so their length is counted
 * in frames, not seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonAnimatorUtil : GenericSingletonClass<ButtonAnimatorUtil> {

    public void ButtonPressAnimation(RectTransform button)
    {
        button.localScale = Vector3.one * 0.5f;
        button.DOScale(Vector3.one, 0.5f);
    }

    public void ButtonPressAnimation(Transform button)
    {
        // Completing any running tween first means the scale read next is the finished size, not a
        // half-shrunk one; without this, quick repeated taps would shrink the button further each
        // time (0.6 × 0.6 …).
        button.DOKill(true);
        Vector3 originalScale = button.localScale;
        button.localScale = originalScale * 0.6f;
        button.DOScale(originalScale, 0.5f);
    }

    public void ButtonFailAnimation(RectTransform button)
    {
        StartCoroutine(ButtonFailAnimationCoroutine(button));
    }

    public void ButtonAttentionAnimation(RectTransform button)
    {
        StartCoroutine(ButtonAttentionAnimationCoroutine(button));
    }

    private IEnumerator ButtonPressAnimationCoroutine(RectTransform button)
    {
        button.localScale = Vector3.one * 0.5f;

        for(int i = 0; i < 20; i++)
        {
            // Each frame closes 30% of the remaining gap: starting 0.5 short, after 20 frames
            // about 0.5 × 0.7^20 ≈ 0.0004 is left.
            button.localScale = Vector3.Lerp(button.localScale, Vector3.one, 0.3f);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator ButtonFailAnimationCoroutine(RectTransform button)
    {
        // Net rotation traced: +20°, then ten steps of −3° reach −10°, then ten steps of +1°
        // return to 0°.
        button.Rotate(Vector3.forward * 20f);
        for (int i = 0; i < 10; i++)
        {
            button.Rotate(Vector3.back * 3f);
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < 10; i++)
        {
            button.Rotate(Vector3.forward * 1f);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator ButtonAttentionAnimationCoroutine(RectTransform button)
    {
        button.localScale = Vector3.one * 1.2f;

        for (int i = 0; i < 30; i++)
        {
            // Integer division groups the frames in fours: i 0–3 rotate forward, 4–7 back, 8–11
            // forward, and so on, for a one-degree shake.
            if(i /4 % 2 == 0)
            {
                button.Rotate(Vector3.forward);
            }
            else
            {
                button.Rotate(Vector3.back);
            }
            button.localScale = Vector3.Lerp(button.localScale, Vector3.one, 0.1f);
            yield return new WaitForEndOfFrame();
        }
        // The lerp leaves about 0.2 × 0.9^30 ≈ 0.008 of extra scale, so scale and rotation are set
        // exactly here; the rotation is absolute, so any earlier tilt is cleared too.
        button.localScale = Vector3.one;
        button.eulerAngles = Vector3.zero;
    }
}
