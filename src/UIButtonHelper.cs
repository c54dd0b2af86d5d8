/*
 * Base for buttons that listen to their own Button only while enabled and, on every click, raise
 * one static event shared by all subclasses, whose overrides call this OnClicked first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIButtonHelper : MonoBehaviour
{
    public static event Action OnUIButtonBaseClickEventTriggered = delegate { };

    protected Button _button
    {
        get
        {
            return GetComponent<Button>();
        }
    }

    public virtual void OnEnable()
    {
        _button.onClick.AddListener(OnClicked);
    }

    public virtual void OnDisable()
    {
        _button.onClick.RemoveListener(OnClicked);
    }

    public virtual void OnClicked()
    {
        OnUIButtonBaseClickEventTriggered();
    }
}
