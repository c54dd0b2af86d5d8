/*
 * Signs the user into Firebase with a Facebook token. A click disables the button and then either
 * starts a Facebook login or, if one already exists, uses the active token at once. The token goes
 * to Firebase sign-in, a success raises OnItemClicked, and the button becomes clickable again once
 * a result arrives. When Facebook is bypassed, Awake leaves the button disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Firebase.Auth;
using Facebook.Unity;

public class UIFacebookLoginButton : UIButtonHelper
{
    public static event Action OnItemClicked = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();

        _button.interactable = false;

        if (!FB.IsLoggedIn)
        {
            // The handler is added before the login request so the result is caught, and it
            // removes itself after the first result.
            FacebookController.OnLoginRequestResulted += FacebookController_OnLoginRequestResulted;

            FacebookController.Instance.FacebookLogin();
        }
        else
        {
            FacebookLoginToFirebase(FacebookController.Instance.ActiveAccessTokenString);
        }
    }

    void Awake()
    {
        if (FacebookController.Instance.IsFacebookByPassed)
        {
            _button.interactable = false;
        }
    }

    void FacebookLoginToFirebase(string aToken)
    {
        FirebaseController.Instance.SignInWithFacebookCredential(aToken, (bool succeeded) =>
        {
            if (succeeded)
                OnItemClicked();

            // Re-enabled whether sign-in succeeded or failed, so the user can try again.
            _button.interactable = true;
        });
    }

    void FacebookController_OnLoginRequestResulted(bool isSuccess, string aToken)
    {
        if (isSuccess)
        {
            FacebookLoginToFirebase(aToken);
        }
        else
        {
            // A failed Facebook login skips Firebase and only re-enables the button.
            _button.interactable = true;
        }
        FacebookController.OnLoginRequestResulted -= FacebookController_OnLoginRequestResulted;
    }
}
