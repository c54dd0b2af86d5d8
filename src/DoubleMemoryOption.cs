/*
 * A single card: the back renderer is never toggled, so hiding the front and the icon is what
 * turns the card face down.
 */
using DG.Tweening;
using UnityEngine;

public class DoubleMemoryOption : MonoBehaviour
{
    [SerializeField] SpriteRenderer cardBack;
    [SerializeField] SpriteRenderer cardFront;
    [SerializeField] SpriteRenderer iconContainer;
    Sprite myIcon;
    public Sprite MyIcon
    {
        get { return myIcon; }
        set
        {
           
            myIcon = value;
            iconContainer.sprite = myIcon;
        }
    }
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


    /// <summary>
    /// Turns the card edge-on in 0.2 s and swaps the face when that tween completes; a second tween
    /// delayed by 0.2 s turns it back, 0.4 s in all.
    /// </summary>
    public void AnimateFlipFront()
    {
        transform.DORotate(new Vector3(0f, 89.9f, 0f), .2f).OnComplete(ShowFront);
        transform.DORotate(Vector3.zero, .2f).SetDelay(.2f);
    }

    public void AnimateFlipBack()
    {
        transform.DORotate(new Vector3(0f, 89.9f, 0f), .2f).OnComplete(ShowBack);
        transform.DORotate(Vector3.zero, .2f).SetDelay(.2f);
    }

    /// <summary>
    /// Does nothing when the card has no BoxCollider2D.
    /// </summary>
    public void SetColliderState(bool state)
    {
        if (GetComponent<BoxCollider2D>())
        {
            GetComponent<BoxCollider2D>().enabled = state;
        }

    }

    void ResetColliderSize()
    {
    }



    /// <summary>
    /// Space flips every card of this type face down and L flips them face up.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            AnimateFlipBack();
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            AnimateFlipFront();
        }

    }
}
