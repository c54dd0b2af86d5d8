/*
 * On-screen numpad for up to five digits that slides in and out of view. A touch or click is
 * matched to a button within one world unit and passed to ParseValue, where indices 0–9 are
 * digits, 10 is enter and 11 is delete. Each digit reports the running number to the
 * GameController, and enter reports the final number and clears the entry.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
using DG.Tweening;

public class NumpadController : MonoBehaviour {
    
    public Transform[] buttons;
    public TextMesh textMesh;
    public TextMesh currentTextMesh;

    bool touch_down;
    public bool is_hidden;
    /// <summary>
    /// Kept as a counter rather than a flag: each toggle keeps it above zero for one second, so
    /// overlapping toggles keep the slide going.
    /// </summary>
    int is_moving;
    public GameController gameController;
    int current_index;
    bool has_enter_delete;

    /// <summary>
    /// Entered digits in order, with -1 marking empty slots; the first empty slot ends the number.
    /// </summary>
    int[] current_data;

    /// <summary>
    /// The hidden spot is 20 units right of the shown spot, at the same height.
    /// </summary>
    Vector3 hide_position = Vector3.right * 20 + Vector3.up * 2.5f;
    Vector3 show_position = Vector3.up * 2.5f;

    private void Start() {
        currentTextMesh = textMesh;
        transform.localPosition = hide_position;
        is_hidden = true;
        current_index = 0;

        // The enter button is switched off here, and no method here switches it back on.
        buttons [10].gameObject.SetActive (false);

        current_data = new int[5];
        for (int i = 0; i < 5; i++) {
            current_data[i] = -1;
        }
    }

    private void Update() {
        if (Input.GetKeyDown (KeyCode.C)) {
            ToggleNumpad ();
        }

        // touch_down makes a held touch count only once; a touch that starts while the numpad is
        // hidden or in tutorial mode is not registered.
        if (Input.touchCount > 0 && !touch_down && !is_hidden && !GameController.instance.tutorial_mode) {
            touch_down = true;

            Touch t = Input.GetTouch (0);
            OnTouchDown (t);

        } else if (Input.touchCount == 0 && touch_down) {
            touch_down = false;

            OnTouchRelease ();
        } else if (Input.touchCount > 0 && touch_down && !is_hidden && !GameController.instance.tutorial_mode) {
            Touch t = Input.GetTouch (0);

            OnTouch (t);
        }

        if (is_moving > 0) {
            if(is_hidden) {
                // Moves half the remaining distance each frame while is_moving is above zero.
                transform.localPosition = Vector3.Lerp (transform.localPosition, hide_position, 0.5f);
            } else {
                transform.localPosition = Vector3.Lerp(transform.localPosition, show_position, 0.5f);
            }
        }
    }

    public void OnTouchDown(Touch t) {

        int numberOfButtonAvailable = buttons.Length;
        if (!has_enter_delete) {
            // Without enter and delete, the last two entries of buttons are left out of the hit
            // test.
            numberOfButtonAvailable = numberOfButtonAvailable - 2;
        }

        for (int i = 0; i < numberOfButtonAvailable; i++)
        {
            if (((Vector2)buttons[i].position - (Vector2)Camera.main.ScreenToWorldPoint (t.position)).magnitude < 1)
            {
                // Index 10 is skipped, so a touch never reaches the enter branch of ParseValue;
                // only a direct call does.
                if (i == 10) {
                    continue;
                }
                ParseValue(i);
                break;
            }
        }
    }

    /// <summary>
    /// Same hit test as OnTouchDown, with pos converted from a screen point.
    /// </summary>
    public void OnItemClicked (Vector3 pos) {
        int numberOfButtonAvailable = buttons.Length;
        if (!has_enter_delete) {
            numberOfButtonAvailable = numberOfButtonAvailable - 2;
        }

        for (int i = 0; i < numberOfButtonAvailable; i++) {
            if(((Vector2)buttons[i].position - (Vector2)Camera.main.ScreenToWorldPoint(pos)).magnitude < 1) {
                if (i == 10) {
                    continue;
                }
                ParseValue(i);
                break;
            }
        }
    }

    public void OnTouch(Touch t) {
        
    }

    public void OnTouchRelease()
    {
        
    }

    public void ParseValue(int val)
    {
        if(val == 10) {
            int output = 0;
            int i = 0;

            for (i = 0; i < 5; i++) {
                if(current_data[i] == -1 || current_data[i] > 9) {
                    break;
                }
            }

            for (int j = 0; j < i; j++) {
                // Builds the number with the last digit as units: digits 4, 0, 7 give 7 + 0·10 +
                // 4·100 = 407, and no digits give 0.
                output += (int)(Mathf.Pow(10, j) * current_data[i-j-1]);
            }

            gameController.OnNumpadEnter (output);
            ClearNumpad ();
        } else if (val == 11 && current_index > 0) {
            current_index--;
            current_data[current_index] = -1;
        } else if (val < 10 && current_index < 5) {
            current_data[current_index] = val;
            current_index++;

            int output = 0;
            int i = 0;
            for (i = 0; i < 5; i++) {
                if (current_data [i] == -1 || current_data [i] > 9) {
                    break;
                }
            }

            for (int j = 0; j < i; j++) {
                output += (int)(Mathf.Pow (10, j) * current_data [i - j - 1]);
            }
            gameController.OnNumpadInput(output, current_index, val);
        }
        UpdateText ();
    }

    public void ClearNumpad()
    {
        current_index = 0;
        for (int i = 0; i < 5; i++) {
            current_data [i] = -1;
        }
        UpdateText ();
    }

    public void UpdateText()
    {
        currentTextMesh.text = "";
        for (int i = 0; i < 5; i++) {
            if (current_data[i] == -1 || current_data [i] > 9) {
                break;
            }
            currentTextMesh.text += current_data [i].ToString ();
        }
    }
    
    public void SetNumpadType (bool has_enter_delete)
    {
        this.has_enter_delete = has_enter_delete;
        buttons [11].gameObject.SetActive (has_enter_delete);
    }

    public void ToggleNumpad()
    {
        // The coroutine runs to its first yield at once, so is_moving is raised before is_hidden
        // flips.
        StartCoroutine (MoveCoroutine ());
        is_hidden = !is_hidden;
        if (is_hidden) {
            // When hiding, output text goes back to textMesh.
            currentTextMesh = textMesh;
        }
    }

    IEnumerator MoveCoroutine() {
        is_moving = is_moving + 1;
        yield return new WaitForSeconds (1f);
        is_moving = is_moving - 1;
    }
    
    /// <summary>
    /// Show Numpad with animation
    /// </summary>
    public void ShowNumpad()
    {
        if (is_hidden) {
            ToggleNumpad();
        }
    }

    /// <summary>
    /// Hide Numpad with animation
    /// </summary>
    public void HideNumpad()
    {
        if (!is_hidden)
        {
            ToggleNumpad();
        }
    }
}
