/*
 * Two-state toggle: a click flips the state, shows sprite 1 when on and sprite 0 when off, then
 * raises the instance event with the new state. SetItemState changes the state without raising the
 * event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISwitchButtonItem : UIButtonHelper
{
    [SerializeField]
    private Sprite[] m_StateSprites;
    [SerializeField]
    private Image m_ItemImage;

    public event Action<bool> OnItemClicked = delegate { };

    private bool _isOn;

    public override void OnClicked()
    {
        base.OnClicked();
        SetItemState(!_isOn);
        OnItemClicked(_isOn);
    }

    public void SetItemState(bool isOn)
    {
        _isOn = isOn;
        m_ItemImage.sprite = m_StateSprites[isOn ? 1 : 0];
    }
}
