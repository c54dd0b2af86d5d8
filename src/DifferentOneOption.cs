/*
 * One option in a pick-the-different-one round. It has a sprite with an outline, a color, an
 * optional pattern overlay, an optional constant spin, and a flag saying whether it is the answer.
 * Reset clears the flag, the spin, the rotation and the pattern so the object can be reused for
 * the next round. The collider is fetched the first time SetColliderState is called.
 */
using UnityEngine;

public class DifferentOneOption : MonoBehaviour {

    [SerializeField] SpriteRenderer spriteRenderer;
    [SerializeField] SpriteRenderer outlineRenderer;
    [SerializeField] SpriteRenderer patternRenderer;
    [SerializeField] float rotationSpeed = 90f;

    bool isAnswer;
    bool isRotating;
    RotationDirection rotationDirection;
    Collider2D myCollider;

    void Update() {
        if (isRotating) {
            // The enum's int value multiplies rotationSpeed, which is in degrees per second, so it
            // sets the spin's direction and size.
            transform.Rotate(Vector3.forward * ((int)rotationDirection * rotationSpeed * Time.deltaTime));
        }
    }

    public bool GetIsAnswer() {
        return isAnswer;
    }
    public void SetIsAnswer(bool val) {
        isAnswer = val;
    }

    public void SetColliderState(bool state) {
        if (myCollider == null) {
            myCollider = GetComponent<Collider2D>();
        }
        myCollider.enabled = state;
    }

    /// <summary>
    /// Color, sprite and outline keep their values through Reset.
    /// </summary>
    public void Reset() {
        isAnswer = false;
        isRotating = false;
        transform.eulerAngles = Vector3.zero;
        patternRenderer.sprite = null;
        patternRenderer.enabled = false;
    }

    public void SetPattern(Sprite pattern) {
        patternRenderer.sprite = pattern;
        patternRenderer.enabled = true;
    }

    public void Rotate(RotationDirection direction) {
        rotationDirection = direction;
        isRotating = true;
    }
    public RotationDirection GetRotationDirection() {
        return rotationDirection;
    }

    public void SetColor(Color color) {
        spriteRenderer.color = color;
    }
    public Color GetColor() {
        return spriteRenderer.color;
    }

    public void SetSprite(Sprite sprite) {
        spriteRenderer.sprite = sprite;
    }
    public Sprite GetSprite() {
        return spriteRenderer.sprite;
    }

    public void SetOutline(Sprite outline) {
        outlineRenderer.sprite = outline;
    }
    public Sprite GetOutline() {
        return outlineRenderer.sprite;
    }
}
