/*
 * Holds one sliding tile's grid cell and empty flag for PuzzleFifteenController. The controller
 * writes the cell with SetColumnRow and moves the tile by setting its world position directly.
 */
using UnityEngine;

public class PuzzleFifteenItem : MonoBehaviour
{
    [SerializeField] Transform mask;
    [SerializeField] SpriteRenderer background;
    int myColumn;
    int myRow;
    bool isMoved = false;
    bool isEmpty=false;

    public bool IsMoved { get => isMoved; set => isMoved = value; }
    public bool IsEmpty { get => isEmpty; set => isEmpty = value; }
    public int MyColumn { get => myColumn;}
    public int MyRow { get => myRow; }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangePosition(Vector2 pos)
    {
        transform.position = pos;
    }
    public void SetColumnRow(int _myColumn, int _myRow)
    {
        myColumn = _myColumn;
        myRow = _myRow;
    }

    /// <summary>
    /// Expects a Collider2D on the same object; the controller turns it off for the empty tile.
    /// </summary>
    public void ColliderState(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }

    public void SetMaskScale(Vector2 size)
    {
    }
}
