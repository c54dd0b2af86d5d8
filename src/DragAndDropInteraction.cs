/*
 * Moves a dragged object with the pointer and, on release, reports whether it was dropped on its
 * target, on another collider or on nothing. A drag only begins when StartDragging is called; the
 * touch-start handler does nothing. The handlers stay subscribed from Start to OnDestroy,
 * including while the component is disabled.
 */
using UnityEngine;

public class DragAndDropInteraction : MonoBehaviour
{
    Transform dragging2Dobj;
    Transform target2DObj;
    Vector2 firstPos;
    bool backToFirstPos;

    void Start()
    {
        CrossInput.OnTouchStartDetected += OnTouchStartDetected;
        CrossInput.OnTouchMoveDetected += OnTouchMoveDetected;
        CrossInput.OnTouchEndDetected += OnTouchEndDetected;

    }

    void OnDestroy()
    {
        CrossInput.OnTouchStartDetected -= OnTouchStartDetected;
        CrossInput.OnTouchMoveDetected -= OnTouchMoveDetected;
        CrossInput.OnTouchEndDetected -= OnTouchEndDetected;
    }

    public event OnDrop2DHandler On2DDropMatch;
    public event OnDrop2DHandler On2DDropNowhere;
    public event OnDrop2DUnMatchHandler On2DDropUnMatch;

    /// <summary>
    /// The dragged collider was disabled in StartDragging, so this raycast finds what lies under
    /// the object rather than the object itself.
    /// </summary>
    private void OnTouchEndDetected(Vector2 inputPosition)
    {
        if (dragging2Dobj)
        {
            Collider2D hitObj = Util.Ray2DFromMainCamera<Collider2D>(inputPosition);

            if (hitObj)
            {
                // On a match the collider stays disabled and the object stays where it was
                // dropped; backToFirstPos is cleared only when a match listener exists.
                if (target2DObj && hitObj.transform == target2DObj)
                {
                    if (On2DDropMatch != null)
                    {
                        On2DDropMatch(dragging2Dobj.GetComponent<Collider2D>(), target2DObj.GetComponent<Collider2D>());
                        backToFirstPos = false;
                    }
                }
                else
                {
                    if (On2DDropUnMatch != null)
                    {
                        On2DDropUnMatch(dragging2Dobj.GetComponent<Collider2D>(), target2DObj.GetComponent<Collider2D>(), hitObj);
                    }
                    // Only drags started with backToFirstPosition snap back and get their collider
                    // re-enabled.
                    if (backToFirstPos)
                    {
                        dragging2Dobj.transform.position = firstPos;
                        dragging2Dobj.GetComponent<Collider2D>().enabled = true;
                    }
                }
            }
            else
            {
                if (On2DDropNowhere != null)
                {
                    On2DDropNowhere(dragging2Dobj.GetComponent<Collider2D>(), target2DObj.GetComponent<Collider2D>());
                }
                if (backToFirstPos)
                {
                    dragging2Dobj.transform.position = firstPos;
                    dragging2Dobj.GetComponent<Collider2D>().enabled = true;
                }
            }
            // State is cleared after every release, so later moves drag nothing.
            dragging2Dobj = target2DObj = null;
            backToFirstPos = false;
            firstPos = Vector2.zero;
        }
    }

    private void OnTouchMoveDetected(Vector2 inputPosition, Vector2 swipeAmount)
    {
        if (dragging2Dobj)
        {
            // The world point is assigned through a Vector2, so the object's z becomes 0.
            Vector2 newPos = Camera.main.ScreenToWorldPoint(inputPosition);
            dragging2Dobj.position = newPos;
        }
    }

    private void OnTouchStartDetected(Vector2 inputPosition)
    {
    }

    /// <summary>
    /// Disables the dragged collider until the drop; firstPos is recorded only when a return is
    /// requested.
    /// </summary>
    public void StartDragging(Collider2D draggingObject, Collider2D targetObject, bool backToFirstPosition = false)
    {
        dragging2Dobj = draggingObject.transform;
        draggingObject.enabled = false;
        target2DObj = targetObject.transform;
        if (backToFirstPosition)
        {
            backToFirstPos = backToFirstPosition;
            firstPos = draggingObject.transform.position;
        }
    }

    public delegate void OnDrop2DHandler(Collider2D draggingObject, Collider2D targetObject);
    public delegate void OnDrop2DUnMatchHandler(Collider2D draggingObject, Collider2D targetObject, Collider2D droppedOnObject);
}
