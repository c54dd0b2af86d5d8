/*
 * Shows one card with an icon tinted by a color and a second alpha icon, and flips it between face
 * and back. PrepareCard stores icon and color for the read-only properties. The flip methods turn
 * the card edge-on before switching which renderers are enabled.
 */
using UnityEngine;
using DG.Tweening;

public class CorrectOneCard : MonoBehaviour {

    [SerializeField] SpriteRenderer cardFront, iconContainer, iconWithAlphaContainer;
    Sprite myIcon;
    Color myColor;
    [HideInInspector] public float flipAnimationTime = 0.1f;

    public Sprite MyIcon {
        get { return myIcon; }
    }
    public Color MyColor {
        get { return myColor; }
    }

    public Sprite MyIconWithAlpha {
        get { return iconWithAlphaContainer.sprite; }
    }

    public void PrepareCard(Sprite icon,Sprite halfIconAlpha,Color color) {
        myIcon = icon;
        myColor = color;
        iconContainer.sprite = icon;
        iconWithAlphaContainer.sprite = halfIconAlpha;
        iconContainer.color = color;
    }
    public int GetSortingOrder() {
        return GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder;
    }
    public void SetSortingOrder(int val) {
        GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = val;
    }

    /// <summary>
    /// Expects every direct child to carry a SpriteRenderer, since the mask interaction is set on
    /// each one.
    /// </summary>
    public void MaskInteractionState(UnityEngine.SpriteMaskInteraction state) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).GetComponent<SpriteRenderer>().maskInteraction = state;
        }
    }

    public void ShowFront() {
        cardFront.enabled = true;
        iconContainer.enabled = true;
        iconWithAlphaContainer.enabled = true;
    }
    public void ShowBack() {
        cardFront.enabled = false;
        iconContainer.enabled = false;
        iconWithAlphaContainer.enabled = false;
    }

    /// <summary>
    /// Two tweens share flipAnimationTime: the first turns the card to 89.9 degrees on Y and shows
    /// the face on completion, and the second starts half the time later and turns it back to zero;
    /// at 0.1 s each half lasts 0.05 s.
    /// </summary>
    public void AnimateFlipFront() {

        transform.DORotate(new Vector3(0, 89.9f, 0), flipAnimationTime / 2).OnComplete(ShowFront);
        transform.DORotate(Vector3.zero, flipAnimationTime / 2).SetDelay(flipAnimationTime/2);
    }
    public void AnimateFlipBack() {
        transform.DORotate(new Vector3(0, 89.9f, 0), flipAnimationTime / 2).OnComplete(ShowBack);
        transform.DORotate(Vector3.zero, flipAnimationTime / 2).SetDelay(flipAnimationTime / 2);
    }

}
