/*
 * Moves a train along a route through a PathGame grid. CreatePath must run before StartMoving. It
 * starts at column startIndex, goes down each row, steps sideways where path_data marks a link and
 * records local positions. MoveTrain hands those points out one every 0.2 seconds as targets that
 * Update eases toward. While idle, Update bobs the train around current_pos instead. After the
 * last point, Update shortens the trail until it disappears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// @brief: manage train things 
/// </summary>
public class TrainController : MonoBehaviour
{
    public PathGame pathGame;
    public int startIndex;
    public int should_go_to;
    private Vector3 current_pos_to_go;
    public Vector3 current_pos;
    public bool is_moving = false;
    private float rotationTimer;
    public bool movement_finished;
    public TrailRenderer trailRenderer;
    public float animation_speed_random;

    /// <summary>
    /// CreatePath appends without clearing, so a second call extends the existing route.
    /// </summary>
    public List<Vector3> positions = new List<Vector3>();

    /******************************************************************************\
     * @brief: initialization
    \******************************************************************************/
    private void Start()
    {
        CalculateShouldGoTo();
        animation_speed_random = Random.Range(2.5f, 3.5f);
    }

    /******************************************************************************\
     * @brief: calculate where train should go
    \******************************************************************************/
    public void CalculateShouldGoTo()
    {
        // Reads the expected end column from pathGame.results; pathGame must be assigned and
        // startIndex within range before Start.
        should_go_to = pathGame.results[startIndex];
    }

    /******************************************************************************\
     * @brief: called to start move train
    \******************************************************************************/
    public void StartMoving()
    {
        // StartCoroutine runs MoveTrain up to its first wait at once, so current_pos_to_go is
        // already set before the next Update eases toward it, provided positions is filled.
        is_moving = true;
        StartCoroutine(MoveTrain());
    }

    /******************************************************************************\
     * @brief: update train postion
    \******************************************************************************/
    private void Update()
    {
        // Cuts the trail lifetime by 3 per second, so a 1.5-second trail is gone in half a second,
        // then disables the renderer.
        if (movement_finished && trailRenderer.time > 0)
        {
            trailRenderer.time -= 3 * Time.deltaTime;
            if (trailRenderer.time <= 0)
            {
                trailRenderer.enabled = false;
            }
        }
        if (is_moving)
        {
            // Covers half the remaining gap each frame; after four frames about 94% of a step is
            // done.
            transform.localPosition = Vector3.Lerp(transform.localPosition, current_pos_to_go, 0.5f);
        }
        else
        {
            rotationTimer += Time.deltaTime * animation_speed_random;
            // Idle bobbing: x swings ±0.2 at twice the phase, y sits 1 above current_pos and
            // swings ±0.5, and the phase advances at the random 2.5 to 3.5 per second.
            transform.localPosition = current_pos + new Vector3(Mathf.Sin(rotationTimer * 2) * 0.2f, 1 + 0.5f * Mathf.Sin(rotationTimer));
        }
    }

    /******************************************************************************\
     * @brief: perform move train
    \******************************************************************************/
    IEnumerator MoveTrain()
    {
        foreach (Vector3 position in positions)
        {
            // Every target is offset by Vector3.back, one unit toward negative z.
            current_pos_to_go = position + Vector3.back;
            yield return new WaitForSeconds(0.2f);
        }

        movement_finished = true;
    }

    /******************************************************************************\
     * @brief: create path to perform moving
    \******************************************************************************/
    public void CreatePath()
    {
        // Column x maps to 8 - 16/(width+3)*(x+2); e.g. width 5 gives 2-unit spacing, with column
        // 0 at 4 and column 4 at -4.
        int current_x = startIndex;

        positions.Add(new Vector3(8 - 16f / (pathGame.width + 3) * (current_x + 2), 3f));
        // Row y sits at height 3 - (y+0.5)*8/height; e.g. height 4 puts row 0 at 2 and row 3 at
        // -4, with an entry point at 3 above them.
        for (int y = 0; y < pathGame.height; y++)
        {
            positions.Add(new Vector3(8 - 16f / (pathGame.width + 3) * (current_x + 2), 3f - (y + 0.5f) * (8f / pathGame.height)));

            // A true cell at [y, x-1] links columns x-1 and x, and [y, x] links x and x+1. The
            // left link is tested first, and at most one sideways step is taken per row, at that
            // row's height.
            if (current_x > 0 && pathGame.path_data[y, current_x - 1])
            {
                current_x--;
                positions.Add(new Vector3(8 - 16f / (pathGame.width + 3) * (current_x + 2), 3f - (y + 0.5f) * (8f / pathGame.height)));
            }
            else if (current_x < pathGame.width - 1 && pathGame.path_data[y, current_x])
            {
                current_x++;
                positions.Add(new Vector3(8 - 16f / (pathGame.width + 3) * (current_x + 2), 3f - (y + 0.5f) * (8f / pathGame.height)));
            }
        }
        // Exit point at y = -6 below the grid, in the last column reached.
        positions.Add(new Vector3(8 - 16f / (pathGame.width + 3) * (current_x + 2), -6f));
    }
}
