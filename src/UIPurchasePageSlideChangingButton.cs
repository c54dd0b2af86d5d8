/*
 * Makes a row of slide buttons act like radio buttons. Every enabled instance subscribes to the
 * same static event, so a click reaches all of them, the clicked one included. For indices 0, 1
 * and 2, clicking 1 disables button 1 and enables 0 and 2.
 */
using System;
using UnityEngine;

public class UIPurchasePageSlideChangingButton : UIButtonHelper
{
    public static event Action<int> OnItemClicked = delegate { };

    [SerializeField]
    private int m_Index;

    public override void OnEnable()
    {
        base.OnEnable();
        OnItemClicked += UIPurchasePageSlideChangingButton_OnItemClicked;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        OnItemClicked -= UIPurchasePageSlideChangingButton_OnItemClicked;
    }

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked(m_Index);
    }

    private void UIPurchasePageSlideChangingButton_OnItemClicked(int index)
    {
        if (index != m_Index)
        {
            _button.interactable = true;
        }
        else
        {
            _button.interactable = false;
        }
    }
}
