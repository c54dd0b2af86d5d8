/*
 * Holds the text label shown at a chart's peak point and sets it on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressLineItemPeakPoint : MonoBehaviour
{
    [SerializeField]
    private Text m_PeakText;

    public void SetPeakText(string s)
    {
        m_PeakText.text = s;
    }
}
