/*
 * Sign-up button that passes email, password and name to FirebaseController to create an account.
 * It keeps the button non-interactable until the callback, so the request can't be sent twice, and
 * raises OnItemClicked only if it succeeded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISignUpButton : UIButtonHelper
{
    [SerializeField]
    private InputField m_Name;

    [SerializeField]
    private InputField m_Email;

    [SerializeField]
    private InputField m_PasswordInput;

    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();

        _button.interactable = false;

        FirebaseController.Instance.CreateNewAccountWithEmail(m_Email.text, m_PasswordInput.text, m_Name.text, (bool succeeded) =>
        {
            if (succeeded)
                OnItemClicked();

            _button.interactable = true;
        });
    }
}
