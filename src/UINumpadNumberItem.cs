/*
 * A numpad key that shows its number and, when clicked, raises a static event carrying that
 * number, which all keys share.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UINumpadNumberItem : MonoBehaviour
{
    [SerializeField]
    private NumpadNumbers m_ItemValue;

    [SerializeField]
    private Text m_ItemText;

    /// <summary>
    /// Starting with an empty delegate means the event can be invoked even when nothing is
    /// subscribed.
    /// </summary>
    public static event Action<NumpadNumbers> OnItemClicked = delegate { };

    private void Awake()
    {
        // The label shows the enum's integer value.
        m_ItemText.text = ((int)m_ItemValue).ToString();
    }

    private void Update()
    {
    }

    public void OnNumberItemClicked()
    {
        OnItemClicked(m_ItemValue);
    }
}
