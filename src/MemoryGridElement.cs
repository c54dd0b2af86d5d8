/*
 * Controls one card: a back renderer, a front renderer with an icon, a collider for taps and a
 * highlight frame. A flip rotates the card edge-on around Y, swaps the visible face when that half
 * ends, then rotates back, so the whole flip takes flipAnimationDuration.
 */
using UnityEngine;
using DG.Tweening;

public class MemoryGridElement : MonoBehaviour
{
	#region Defining and assigning
	[SerializeField]
	SpriteRenderer cardBack;
	[SerializeField]
	SpriteRenderer cardFront, iconContainer, cardSelected;
    Sprite myIcon;
    [HideInInspector]
    public float flipAnimationDuration = 0.4f;
    public Sprite CardBack { get { return cardBack.sprite; } }
    /// <summary>
    /// The setter also puts the sprite on iconContainer, so the stored icon and the shown icon stay
    /// the same; the controller compares this value with the expected answer.
    /// </summary>
    public Sprite MyIcon
    {
        get { return myIcon; }
        set
        {
            myIcon = value;
            iconContainer.sprite = myIcon;
        }
    }
    #endregion
    #region Show Front/Back
    public void ShowFront()
    {
        cardFront.enabled = true;
        iconContainer.enabled = true;
    }
    public void ShowBack()
    {
        cardFront.enabled = false;
        iconContainer.enabled = false;
    }
	#endregion


	#region Tween
	public void AnimateFlipFront()
	{
		// The second tween is delayed by half the duration, so it starts once the face swap has
		// run.
		transform.DORotate(new Vector3(0.0f, 89.9f, 0.0f), flipAnimationDuration * 0.5f).OnComplete(()=>ShowFront());
		transform.DORotate(Vector3.zero, flipAnimationDuration * 0.5f).SetDelay(flipAnimationDuration*0.5f);
	}

	public void AnimateFlipBack()
	{
		transform.DORotate(new Vector3(0.0f, 89.9f, 0.0f), flipAnimationDuration * 0.5f).OnComplete(()=>ShowBack());
		transform.DORotate(Vector3.zero, flipAnimationDuration * 0.5f).SetDelay(flipAnimationDuration*0.5f);
    }
    public void SetColliderState(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }
    /// <summary>
    /// Highlighting swaps the front object for the selected frame, and clearing it swaps back.
    /// </summary>
    public void CardSelectedState(bool state)
    {
        cardSelected.gameObject.SetActive(state);
        cardFront.gameObject.SetActive(!state);
    }
	#endregion
}
