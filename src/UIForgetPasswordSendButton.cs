/*
 * Sends a password-recovery email to the entered address through FirebaseController. The button
 * stays disabled until the callback arrives, and OnItemClicked is raised only when the send
 * succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIForgetPasswordSendButton : UIButtonHelper
{
    [SerializeField]
    private InputField m_Email;

    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();

        _button.interactable =  false;

        FirebaseController.Instance.SendRecoveryEmail(m_Email.text, (bool succeeded) =>
        {
            if (succeeded)
                OnItemClicked();

           _button.interactable = true;
        });
    }
}
