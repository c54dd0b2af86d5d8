/*
 * Writes a progress count to a Text as rich text, with the current value in yellow and the
 * "/total" part in white; the Text needs rich text enabled for the colour tags to be applied
 * rather than shown.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ProgressListener : MonoBehaviour {

    [SerializeField]
    private Text m_ProgressText;
    private static string m_CorrectProgressColor = "#ffff00ff";
    private static string m_TotalProgressColor = "#ffffffff";
    private static string m_ColorTagEnd = "</color>";
    private static string m_ColorTagStart = "<color=";

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnProgressChanged(int current, int total)
    {
        // For current 3 and total 10 this builds
        // "<color=#ffff00ff>3</color><color=#ffffffff>/10</color>".
        StringBuilder textBuilder = new StringBuilder(m_ColorTagStart);
        textBuilder.Append(m_CorrectProgressColor);
        textBuilder.Append(">");
        textBuilder.Append(current);
        textBuilder.Append(m_ColorTagEnd);

        textBuilder.Append(m_ColorTagStart);
        textBuilder.Append(m_TotalProgressColor);
        textBuilder.Append(">");
        textBuilder.AppendFormat("/{0}", total);
        textBuilder.Append(m_ColorTagEnd);

        m_ProgressText.text = textBuilder.ToString();
    }
}
