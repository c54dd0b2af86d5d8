/*
 * Represents one draggable puzzle piece: a SpriteMask cut to a piece shape over a background
 * picture, plus an outline and the question part it belongs to. PrepareOption puts the mask at the
 * hole's grid position and the picture at the question image's position, so the piece shows the
 * same area of the picture as its hole. It then optionally turns the piece. UpLayer and ResetLayer
 * raise and lower the SortingGroup order around a drag.
 */
using UnityEngine;
using UnityEngine.Rendering;
public class PuzzleOption : MonoBehaviour
{
    [SerializeField] SpriteMask mask;
    [SerializeField] SpriteRenderer backgroundImage;
    [SerializeField] SpriteRenderer outline;
    Transform myMatch;
    int originalLayer;

    public void SetMaskPosition(Vector2 pos)
    {
        mask.transform.position = pos;
    }
    public void SetBackGroundImage(Sprite image)
    {
        backgroundImage.sprite = image;
    }
    public void SetOptionPoisiton(Vector2 pos)
    {
        transform.position = pos;
    }

    public Transform GetMyMatch()
    {
        return myMatch;
    }
    public void SetMyMatch(Transform tr)
    {
        myMatch = tr;
    }
    public void SetBackGroundImagePosition(Vector3 position)
    {
        backgroundImage.transform.position = position;
    }

    /// <summary>
    /// With turn set, rotation is reset to zero first so the world positions are applied unturned.
    /// The piece is then rotated by 45 × 0–3 degrees, which turns the mask and picture together.
    /// </summary>
    public void PrepareOption(Vector2 luckyGridPosition, Vector3 position, Transform match, Sprite sprite, bool turn = false)
    {
        if (turn){
            backgroundImage.gameObject.SetActive(false);
            this.transform.eulerAngles = new Vector3(0,0,0);
            backgroundImage.gameObject.SetActive(true);
        }
        SetMaskPosition(luckyGridPosition);
        SetBackGroundImagePosition(position);
        if (turn)
        {
            backgroundImage.gameObject.SetActive(false);
            this.transform.eulerAngles = new Vector3(0, 0, 45 * UnityEngine.Random.Range(0, 4));
            backgroundImage.gameObject.SetActive(true);
        }
        SetMyMatch(match);
        mask.sprite=sprite;
    }

    /// <summary>
    /// Saves the current order and sets 10 so the dragged piece draws above the others.
    /// </summary>
    public void UpLayer()
    {
        SortingGroup sortingGroup = GetComponent<SortingGroup>();
        if (sortingGroup != null)
        {
            originalLayer = sortingGroup.sortingOrder;
            sortingGroup.sortingOrder = 10;
        }

    }

    /// <summary>
    /// Sets the sorting order to 1, or logs if there is no SortingGroup.
    /// </summary>
    public void ResetLayer()
    {
        SortingGroup sortingGroup = GetComponent<SortingGroup>();
        if (sortingGroup != null)
        {
            sortingGroup.sortingOrder = 1;
        }
        else
        {
            Debug.Log("no sorting group component");
        }
    }
    public void ColliderState(bool state){
        if(GetComponent<Collider2D>()){
            GetComponent<Collider2D>().enabled=state;
        }
    }

    public void SetOutlineSprite(Sprite sprite)
    {
        outline.sprite=sprite;
    }

    internal void OutlineState(bool state)
    {
        outline.gameObject.SetActive(state);
    }
}
