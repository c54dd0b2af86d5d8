/*
 * Drives a sliding-tile puzzle. Tiles taken from gridRoot's children sit on a column-by-row grid
 * with one tile marked empty, and tapping a tile next to it swaps the two. CreatePuzzle, run from
 * OnEnable, fixes the size at 2×2 whatever level is passed. It assigns each tile its cell and
 * position and marks the tile at the last column, row 0, as empty. The touch handler reads each
 * tile's stored column and row, so SwapGridItem updates those along with the array and the
 * positions.
 */
using UnityEngine;

public class PuzzleFifteenController : MonoBehaviour
{
    [SerializeField] SpriteRenderer back;
    [SerializeField] Transform gridRoot;


    int row;
    int column;
    /// <summary>
    /// Indexed [column, row], like the centers array.
    /// </summary>
    PuzzleFifteenItem[,] grids = new PuzzleFifteenItem[1, 1];
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        row = 2;
        column = 2;
        Vector2[,] allpossiblecenters = Util.CreateGrid(column, row, Vector2.one * -1, Vector2.one);
        InitializeGrids(column, row);
        for (int r = 0; r < row; r++)
        {
            for (int c = 0; c < column; c++)
            {
                grids[c, r].SetColumnRow(c,r);
                grids[c, r].ChangePosition(allpossiblecenters[c, r]);
            }
        }
        // The empty tile's collider is turned off so a touch never picks it.
        grids[column-1,0].IsEmpty=true;
        grids[column-1,0].ColliderState(false);
    }
    void OnEnable()
    {
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        CreatePuzzle(0,false);

        print(back.sprite.bounds.extents.x);
    }

    void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }



    /// <summary>
    /// Takes gridRoot's children in order, filling row 0 column by column, then row 1. The loops
    /// use the row and column fields, so those must equal clmn and rw, and gridRoot needs at least
    /// row × column children.
    /// </summary>
    void InitializeGrids(int clmn, int rw)
    {
        int i = 0;
        grids = new PuzzleFifteenItem[clmn, rw];
        for (int r = 0; r < row; r++)
        {
            for (int c = 0; c < column; c++)
            {
                grids[c, r] = gridRoot.GetChild(i).GetComponent<PuzzleFifteenItem>();
                grids[c, r].gameObject.SetActive(true);
                i++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        PuzzleFifteenItem item = Util.Ray2DFromMainCamera<PuzzleFifteenItem>(inputPosition);
        if (item)
        {
            int moveToColumn = item.MyColumn;
            int moveToRow = item.MyRow;
            // Neighbours are tried in the order row+1, row-1, column+1, column-1, and the first
            // empty one wins. If none is empty, the target stays the tile's own cell, and the swap
            // below leaves everything unchanged.
            if (item.MyRow + 1 < row && grids[item.MyColumn, item.MyRow + 1].IsEmpty)
            {
                moveToRow = item.MyRow+1;
                print("move up");
            }
            else if (item.MyRow - 1 >= 0 && grids[item.MyColumn, item.MyRow - 1].IsEmpty)
            {
                moveToRow = item.MyRow - 1;
                print("move down");
            }
            else if (item.MyColumn + 1 < column && grids[item.MyColumn+1, item.MyRow].IsEmpty)
            {
                moveToColumn = item.MyColumn + 1;
                print("move right");
            }
            else if (item.MyColumn - 1 >= 0 && grids[item.MyColumn-1, item.MyRow].IsEmpty)
            {
                moveToColumn = item.MyColumn - 1;
                print("move left");
            }
            else{
                print("cant move");
            }
            SwapGridItem(item.MyColumn, item.MyRow, moveToColumn, moveToRow);
            CheckAnswer();
        }
    }
    /// <summary>
    /// Example: tapping (0,0) while (1,0) is empty moves the tile to (1,0) at the empty tile's old
    /// position, and the empty tile takes (0,0).
    /// </summary>
    void SwapGridItem(int originalColumn, int originalRow, int toColumn, int toRow)
    {
        
        PuzzleFifteenItem tempPp = grids[toColumn,toRow];
        grids[toColumn,toRow] = grids[originalColumn, originalRow];
        grids[originalColumn, originalRow] = tempPp;

        //col-row reset
        grids[toColumn,toRow].SetColumnRow(toColumn,toRow);
        grids[originalColumn, originalRow].SetColumnRow(originalColumn,originalRow);

        Vector2 tempVec = grids[toColumn,toRow].transform.position;
        grids[toColumn,toRow].ChangePosition(grids[originalColumn, originalRow].transform.position);
        grids[originalColumn, originalRow].ChangePosition(tempVec);
    }

    void CheckAnswer() {

    }
}
