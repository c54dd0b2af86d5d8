/*
 * Holds one answer choice: its shown text value, whether it is the correct answer, a collider that
 * turns tapping on or off, and a background and outline whose colours can be set. Awake records
 * the outline's starting colour; each ActivateSelectionOutline overload records the current colour
 * before setting a new one, and ResetSelectionOutlineColor sets the outline to white.
 */
using UnityEngine;

public class MultipleCalcOption : MonoBehaviour
{
    #region Private Fields
    [SerializeField]
    TextMesh myText;
    bool isAnswer;
    [SerializeField]
    Color selectionOutlineColor;
    Color selectionOutlineOriginalColor;
    [SerializeField]
    SpriteRenderer background;
    [SerializeField]
    SpriteRenderer selectionOutline;
    #endregion
    #region Initializatio
    void Awake()
    {
        selectionOutlineOriginalColor = selectionOutline.color;
    }
    #endregion
    #region Public methods
    public void SetInteractionState(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }
    public bool GetIsAnswer()
    {
        return isAnswer;
    }
    public void SetIsAnswer(bool val)
    {
        isAnswer = val;
    }
    public void SetMyValue(string val)
    {
        myText.text = val;
    }
    public string GetMyValue()
    {
        return myText.text;
    }
    public void ActivateSelectionOutline(Color color)
    {
        // Uses the given colour instead of the serialized selectionOutlineColor.
        selectionOutlineOriginalColor = selectionOutline.color;
        selectionOutline.color = color;
    }
    public void ActivateSelectionOutline()
    {
        selectionOutlineOriginalColor = selectionOutline.color;
        selectionOutline.color = selectionOutlineColor;
    }

    public void ResetSelectionOutlineColor()
    {
        selectionOutline.color = Color.white;
    }

    public void SetBackGroundColor(Color color)
    {
        background.color = color;
    }
    #endregion
}
