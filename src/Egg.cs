/*
 * Changes the egg's own sprite between its closed, open and blink frames, and OpenEgg and
 * SelectEgg start coroutines that do this across timed waits. CloseEgg stops those coroutines
 * before setting the closed frame. The shell sprite is set on a separate renderer, and the 2D
 * collider can be switched on or off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Egg : MonoBehaviour
{
    [SerializeField] private SpriteRenderer chafContainer = null;
    [SerializeField] private Sprite chafYellow = null;
    [SerializeField] private Sprite chafGreen = null;
    [SerializeField] private Sprite closeEgg = null;
    [SerializeField] private Sprite blinkEgg = null;
    [SerializeField] private Sprite openEgg = null;
    private new Animator animator;
    private new Collider2D collider;
    private SpriteRenderer spriteRenderer;

    private void Awake() {
        // The sprite methods rely on this renderer, so they need Awake to have run first.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void OpenEgg() {
        StopAllCoroutines();
        StartCoroutine(OpenEggRoutine());
    }

    IEnumerator OpenEggRoutine() {
        spriteRenderer.sprite = openEgg;
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.sprite = blinkEgg;
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.sprite = openEgg;
    }

    public void CloseEgg() {
        // Stopping first keeps a pending timed step from overwriting the closed frame later.
        StopAllCoroutines();
        spriteRenderer.sprite = closeEgg;
    }

    public void SelectEgg() {
        StartCoroutine(SelectEggRoutine());
    }

    IEnumerator SelectEggRoutine() {
        spriteRenderer.sprite = closeEgg;
        // The closed frame is shown for one frame before the 0.2-second open flash.
        yield return new WaitForEndOfFrame();
        spriteRenderer.sprite = openEgg;
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.sprite = closeEgg;
    }

    public void SetCollider2DState(bool state) {
        // The collider is looked up on the first call and cached for later calls.
        if (collider == null) {
            collider = GetComponent<Collider2D>();
        }
        collider.enabled = state;
    }

    public void ShowYellowChaf() {
        chafContainer.sprite = chafYellow;
    }

    public void ShowGreenChaf() {
        chafContainer.sprite = chafGreen;
    }
}
