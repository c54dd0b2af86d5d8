/*
 * A single grid or question cell: it shows an icon, marks its own select, wrong and normal states
 * on a background sprite, and finds adjacent cells through its collider. A null icon means the
 * cell is empty, which random path generation in the controller relies on.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BeeHexaCell : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer iconContainer;

    [SerializeField]
    private SpriteRenderer background;

    private Sprite myIcon;

    [SerializeField]
    private Sprite unselectSprite;

    [SerializeField]
    private Sprite selectSprite;

    [SerializeField]
    private Sprite wrongSelectSprite;

    internal bool isSelected = false;

    /// <summary>
    /// Setting the icon also updates the shown sprite, so the displayed icon and the icon used for
    /// matching stay the same.
    /// </summary>
    public Sprite MyIcon {
        get => myIcon;    
        set {
            myIcon = value;
            iconContainer.sprite = myIcon;
        }
    }

    public void Collider2DState(bool state) {
        GetComponent<Collider2D>().enabled = state;
    }

    private void Start() {
    }

    /// <summary>
    /// Uses OverlapCollider with room for six results. Unused slots stay null and are skipped, and
    /// only cells without an icon are returned.
    /// </summary>
    public List<BeeHexaCell> GetEmptyNeighbours() {
        List<BeeHexaCell> emptyNeighbours = new List<BeeHexaCell>();
        ContactFilter2D contactFilter2D = new ContactFilter2D();
        Collider2D[] results = new Collider2D[6];
        GetComponent<Collider2D>().OverlapCollider(contactFilter2D, results);
        foreach (Collider2D hitCollider in results) {
            if (hitCollider == null) {
                continue;
            }
            
            var hexaCell = hitCollider.GetComponent<BeeHexaCell>();
            if (hexaCell && hexaCell.MyIcon == null) {
                emptyNeighbours.Add(hexaCell);
            }
        }

        return emptyNeighbours;
    }

    /// <summary>
    /// Scale changes multiply, so they pile up on repeated calls until UnSelect or Reset restores
    /// the fixed base scale.
    /// </summary>
    public void Wrong() {
        background.sprite = wrongSelectSprite;
        transform.localScale *= 1.07f;
    }

    public void Select() {
        background.sprite = selectSprite;
        isSelected = true;
        transform.localScale *= 1.06f;
    }

    public void UnSelect() {
        isSelected = false;
        background.sprite = unselectSprite;
        transform.localScale = Vector2.one * 1.327655f;
    }
    
    public void PuncScale() {
        transform.DOPunchScale(Vector3.one*.25f , .1f);    
    }

    /// <summary>
    /// Returns the cell to its unselected, empty state, so it counts as empty for
    /// GetEmptyNeighbours.
    /// </summary>
    public void Reset() {
        isSelected = false;
        background.sprite = unselectSprite;
        MyIcon = null;
        transform.localScale = Vector2.one * 1.327655f;
    }

    /// <summary>
    /// Same overlap query as GetEmptyNeighbours, but returns every adjacent cell whether it holds
    /// an icon or not.
    /// </summary>
    public List<BeeHexaCell> GetNeighbours() {
        List<BeeHexaCell> neighbours = new List<BeeHexaCell>();
        ContactFilter2D contactFilter2D = new ContactFilter2D();
        Collider2D[] results = new Collider2D[6];
        GetComponent<Collider2D>().OverlapCollider(contactFilter2D, results);
        foreach (Collider2D hitCollider in results) {
            if (hitCollider == null) {
                continue;
            }
            
            var hexaCell = hitCollider.GetComponent<BeeHexaCell>();
            if (hexaCell) {
                neighbours.Add(hexaCell);
            }
        }

        return neighbours;
    }

    public void ResizeCollider(Vector2 size) {
        GetComponent<BoxCollider2D>().size = size;
    }

    public Vector2 BoundSize() {
        print(background.bounds.size.x);
        return background.bounds.size;
    }
}
