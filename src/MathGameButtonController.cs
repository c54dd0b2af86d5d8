/*
 * Lays out an equation on two text meshes around a bar. The string is split at the operator
 * position, and the font shrinks once the equation is long. When either side is long, the left
 * text, right text and bar are shifted together. The length checks ignore spaces, but the shift
 * amount compares raw lengths.
 */
using UnityEngine;
using DG.Tweening;

public class MathGameButtonController : MonoBehaviour {
    public GameObject plusButton;
    public GameObject minusButton;
    public GameObject mulButton;
    public GameObject divButton;
    public TextMesh rightEq;
    public TextMesh leftEq;
    public SpriteRenderer empty_bar;

    [SerializeField]
    private float midSidePosx;
    [SerializeField]
    private float baseletterSpace = 0.25f;
    [SerializeField]
    private float leftSidePosx = -0.8f;
    [SerializeField]
    private float rightSidePosx = 0.8f;
    [SerializeField]
    private float sizeMultiplier = 0.022f;
    [SerializeField]
    private float letterSpace = 0.25f;
    [SerializeField]
    private int limit = 14;
    [SerializeField]
    private float kFactor = 0.1f;
    [SerializeField]
    private float kFactor2 = 0.1f;
    [SerializeField]
    private float kDif = 10f;

    private float baseFontSize = 0.12f;

    public void AdjustEquation (string equation, int operation_index) {
        // The character at operation_index goes to neither side, and only one leading space is
        // stripped from each part.
        var leftStr = equation.Substring(0, operation_index);
        var rightStr = equation.Substring(operation_index + 1);
        if (leftStr.StartsWith(" ")) {
            leftStr = leftStr.Substring(1);
        } 
        if (rightStr.StartsWith(" ")) {
            rightStr = rightStr.Substring(1);
        }

        float fontSize = 1.2f;
        if(GetActualLength(equation) >= limit)
        {
            // With the default fields, any equation that reaches limit is clamped: 14 characters
            // give 0.12 − 0.022·14 = −0.188, which is raised to 0.04.
            fontSize = baseFontSize - (sizeMultiplier * GetActualLength(equation));
            if (fontSize < 0.04f)
                fontSize = 0.04f; 

            var xDiff = 1;
            if (leftStr.Length > rightStr.Length) {
                xDiff = 1;
            } else {
                xDiff = -1;
            }

            // letterSpace is reset from baseletterSpace on every call, so changes to it do not
            // carry over between calls.
            letterSpace = baseletterSpace;
        }
        else
        {
            fontSize = baseFontSize;
            letterSpace = baseletterSpace;
        }

        // limit/2 is integer division, giving 7 for the default 14.
        if (GetActualLength(leftStr) >= limit/2 || GetActualLength(rightStr) >= limit/2) {
            // Uses raw lengths including spaces; a positive diff moves all three objects toward
            // +x. For example, left 10 and right 2 give a diff of 8, which is not above kDif, so
            // the offset is 8·0.25·0.1 = 0.2.
            int diff = leftStr.Length - rightStr.Length;
            float posOffset;
            if (diff > kDif) {
                posOffset = (diff) * letterSpace * kFactor2;
            } else {
                posOffset = (diff) * letterSpace * kFactor;
            }
            var newLeftPos = leftSidePosx + posOffset;
            var newRightPos = rightSidePosx + posOffset;
            var newMidPos = midSidePosx + posOffset;
            // Only the world-space x changes; y and z are kept.
            leftEq.transform.position = new Vector3 (newLeftPos,
                leftEq.transform.position.y, 
                leftEq.transform.position.z);
            rightEq.transform.position = new Vector3 (newRightPos,
                rightEq.transform.position.y, 
                rightEq.transform.position.z);
            empty_bar.transform.position = new Vector3 (newMidPos,
                empty_bar.transform.position.y, 
                empty_bar.transform.position.z);
        } else {
            // Neither side is long, so everything returns to its base x.
            leftEq.transform.position = new Vector3 (leftSidePosx,
                leftEq.transform.position.y, 
                leftEq.transform.position.z);
            rightEq.transform.position = new Vector3 (rightSidePosx,
                rightEq.transform.position.y, 
                rightEq.transform.position.z);
            empty_bar.transform.position = new Vector3 (midSidePosx,
                empty_bar.transform.position.y, 
                empty_bar.transform.position.z);
        }

        leftEq.characterSize = fontSize;
        rightEq.characterSize = fontSize;
        leftEq.text = leftStr;
        rightEq.text = rightStr;
    }

    private int GetActualLength (string text) {
        var textNoSpace = text.Replace(" ", string.Empty);
        return textNoSpace.Length;
    }
}
