/*
 * Holds one answer tile: its shown text, whether it is the correct answer, and an idle or selected
 * background sprite; the controller resets all three each round.
 */
using UnityEngine;

public class ChooseBiggerOption : MonoBehaviour {

    [SerializeField] TextMesh myText;

    SpriteRenderer background;
    [SerializeField] Sprite selectedBackground, idleBackground;

    bool isAnswer;

    Color selectionOutlineOriginalColor;

    void Start() {
        myText = transform.GetComponentInChildren<TextMesh>();
    }

    public void SetInteractionState(bool state) {
        GetComponent<Collider2D>().enabled = state;
    }

    public bool GetIsAnswer() {
        return isAnswer;
    }
    public void SetIsAnswer(bool val) {
        isAnswer = val;
    }

    public void SetMyValue(string val) {
        myText.text = val;

    }

    public void ActivateSelectionOutline() {
        // The SpriteRenderer is fetched on first use, so outline calls also work before Start has
        // run.
        if (background == null) {
            background = GetComponent<SpriteRenderer>();
        }
        background.sprite = selectedBackground;
    }
    public void DeactivateSelectionOutline() {
        if (background == null) {
            background = GetComponent<SpriteRenderer>();
        }
        background.sprite = idleBackground;
    }
}
