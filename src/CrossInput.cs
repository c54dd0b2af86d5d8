/*
 * Turns left-mouse-button state into three static events (press, drag and release), so any script
 * can subscribe without holding a reference to this component. Each frame, unless GameController
 * reports the game paused, Update polls the mouse. A press records the start point, and a held
 * button reports the current position plus the offset from that start. DetectTouchInput applies
 * the same scheme to the first touch.
 */
using UnityEngine;

public class CrossInput : MonoBehaviour {

    #region Delegates

    public delegate void OnTouchEndDetectedHandler(Vector2 inputPosition);

    public static event OnTouchEndDetectedHandler OnTouchEndDetected;

    public delegate void OnTouchMoveDetectedHandler( Vector2 inputPosition , Vector2 swipeAmount );

    public static event OnTouchMoveDetectedHandler OnTouchMoveDetected;

    public delegate void OnTouchStartDetectedHandler(Vector2 inputPosition);

    public static event OnTouchStartDetectedHandler OnTouchStartDetected;

    #endregion

    private Vector2 firstInput, swipeAmount;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        // While paused no events fire, so a press made during the pause never sets firstInput, and
        // a later drag measures from the earlier press.
        if( GameController.instance.IsGamePaused ) {
            return;
        }
        DetectMouseInput();
    }

    private void DetectMouseInput() {
        // The else-if chain gives the press and release frames priority, so the move event is not
        // raised on the frame the button goes down or up.
        if( Input.GetMouseButtonDown(0) ) {
            if( OnTouchStartDetected != null ) {
                OnTouchStartDetected((Vector2)Input.mousePosition);
                // firstInput is stored only when a start listener exists, and swipe offsets are
                // measured from it.
                firstInput = Input.mousePosition;
            }
        }
        else if( Input.GetMouseButtonUp(0) ) {
            if( OnTouchEndDetected != null ) {
                OnTouchEndDetected((Vector2)Input.mousePosition);
            }
        }
        else if( Input.GetMouseButton(0) ) {
            if( OnTouchMoveDetected != null ) {
                // Example: pressed at (100, 200) and now at (160, 180) gives swipeAmount (60,
                // -20).
                swipeAmount = (Vector2)Input.mousePosition - firstInput;
                OnTouchMoveDetected((Vector2)Input.mousePosition , swipeAmount);
            }
        }
    }

    private void DetectTouchInput() {
        if( Input.touchCount == 0 ) {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if( touch.phase == TouchPhase.Began ) {
            print("cross input begin touch1");
            if( OnTouchStartDetected != null ) {
                print("cross input begin touch2");
                OnTouchStartDetected(touch.position);
                firstInput = touch.position;
            }
        }
        else if( touch.phase == TouchPhase.Ended ) {
            if( OnTouchEndDetected != null ) {
                OnTouchEndDetected(touch.position);
            }
        }
        else if( touch.phase == TouchPhase.Moved ) {
            if( OnTouchMoveDetected != null ) {
                swipeAmount = touch.position - firstInput;
                OnTouchMoveDetected(touch.position , swipeAmount);
            }
        }
    }
}
