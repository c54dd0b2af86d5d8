/*
 * Sets a graph's title label to the given text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressGraphItem : MonoBehaviour
{
    [SerializeField]
    private Text m_GraphNameText;

    public void SetGraphName(string graphName)
    {
        m_GraphNameText.text = graphName;
    }
}
