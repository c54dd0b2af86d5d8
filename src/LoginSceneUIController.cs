/*
 * Runs the login scene as a small state machine over pages that each have a CanvasGroup. Static
 * button click events are subscribed only while this component is enabled, and each one maps to a
 * target state. ChangeState then sets the alpha of the pages that state affects and records the
 * state. Start opens the welcome page when the FirebaseController singleton already holds an
 * authenticated user, and the entry page otherwise. Starting or skipping the test hands control to
 * the game area controller and deactivates this object. SetAdjustmentGames brings the scene back
 * by clearing adjustment scores and making the same page choice again.
 */
using System.Collections.Generic;
using Firebase.Auth;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginSceneUIController : MonoBehaviour
{
    /// <summary>
    /// Page controllers assigned in the inspector; ChangeState and HideAllCanvases call ChangeAlpha
    /// on them, so any one left unassigned throws the first time it is touched.
    /// </summary>
    [SerializeField] private UIEntryPageController m_EntryPageController;
    [SerializeField] private UILoginPageController m_LoginPageController;
    [SerializeField] private UISignUpController m_LoginSignUpController;
    [SerializeField] private UIAlreadyMemberController m_AlreadyMemberController;
    [SerializeField] private UIWelcomePageController m_WelcomePageController;

    [SerializeField] private UIForgetPasswordController m_ForgetPasswordController;

    [SerializeField] private UIGameAreaController m_GameAreaController;
    private LoginSceneStates m_CurrentState = LoginSceneStates.EntryPage;

    bool _isAutoLogin = true;
    private List<GameItem> workoutGameList = new List<GameItem>();
    
    private void OnEnable() 
    {
        // These are static events, so every subscription here needs a matching removal in
        // OnDisable; otherwise the delegate keeps a disabled or destroyed controller receiving
        // clicks.
        UIGetStartedButton.OnItemClicked            += UIGetStartedButton_OnItemClicked;
        UIFacebookLoginButton.OnItemClicked         += UIFacebookLoginButton_OnItemClicked;
        UISignUpWithEmailButton.OnItemClicked       += UISignUpWithEmailButton_OnItemClicked;
        UIAlreadyMemberButton.OnItemClicked         += UIAlreadyMemberButton_OnItemClicked;
        UISignUpPopupCloseButton.OnItemClicked      += UISignUpPopupCloseButton_OnItemClicked;
        UILoginButton.OnItemClicked                 += (UILoginButton_OnItemClicked);
        UIWelcomeStartTestButton.OnItemClicked      += UIWelcomeStartTestButton_OnItemClicked;
        UIWelcomeSkipTestButton.OnItemClicked       += UIWelcomeSkipTestButton_OnItemClicked;
        // Closing the already-member popup reuses the sign-up close handler, so closing either
        // popup returns to the login page.
        UIAlreadyMemberPopupCloseButton.OnItemClicked += UISignUpPopupCloseButton_OnItemClicked;
        UISignUpButton.OnItemClicked                += UISignUpButton_OnItemClicked;

        UIForgetPasswordButton.OnItemClicked        += UIForgetPasswordButton_OnItemClicked;
        UIForgetPasswordCloseButton.OnItemClicked   += UIForgetPasswordCloseButton_OnItemClicked;
        // The send button shares the close button's handler and only switches back to the
        // already-member popup.
        UIForgetPasswordSendButton.OnItemClicked    += UIForgetPasswordCloseButton_OnItemClicked;
    }

    private void OnDisable() 
    {
        UIGetStartedButton.OnItemClicked            -= UIGetStartedButton_OnItemClicked;
        UIFacebookLoginButton.OnItemClicked         -= UIFacebookLoginButton_OnItemClicked;
        UISignUpWithEmailButton.OnItemClicked       -= UISignUpWithEmailButton_OnItemClicked;
        UIAlreadyMemberButton.OnItemClicked         -= UIAlreadyMemberButton_OnItemClicked;
        UISignUpPopupCloseButton.OnItemClicked      -= UISignUpPopupCloseButton_OnItemClicked;
        UILoginButton.OnItemClicked                 -= UILoginButton_OnItemClicked;
        UIWelcomeStartTestButton.OnItemClicked      -= UIWelcomeStartTestButton_OnItemClicked;
        UIWelcomeSkipTestButton.OnItemClicked       -= UIWelcomeSkipTestButton_OnItemClicked;
        UIAlreadyMemberPopupCloseButton.OnItemClicked -= UISignUpPopupCloseButton_OnItemClicked;
        UISignUpButton.OnItemClicked                -= UISignUpButton_OnItemClicked;

        UIForgetPasswordButton.OnItemClicked        -= UIForgetPasswordButton_OnItemClicked;
        UIForgetPasswordCloseButton.OnItemClicked   -= UIForgetPasswordCloseButton_OnItemClicked;
        UIForgetPasswordSendButton.OnItemClicked    -= UIForgetPasswordCloseButton_OnItemClicked;
    }
    public void Start()
    {
        // Every page starts hidden, so ChangeState only has to raise the page that should show.
        HideAllCanvases();

        // A user who is already authenticated skips the entry and login pages; the welcome page is
        // filled from that user before it is shown.
        if (FirebaseController.Instance.ActiveAuthUser != null)
        {
            m_WelcomePageController.SetInformationFromAutoLogin(FirebaseController.Instance.ActiveAuthUser);
            ChangeState(LoginSceneStates.WelcomePage);
            CheckInitialTutorialCompleted();
        }
        else
        {
            ChangeState(LoginSceneStates.EntryPage);
        }
    }

    /// <summary>
    /// Each case lowers only the pages that can be visible in the states leading to it. For
    /// example, SignUpPopup dims the login page to 0.8 behind the popup; because ChangeAlpha below
    /// 1 also turns off raycasts and interactivity, only the popup takes input.
    /// </summary>
    private void ChangeState(LoginSceneStates state)
    {
        switch (state) 
        {
            case LoginSceneStates.EntryPage:
            {
                m_EntryPageController   .ChangeAlpha(1);
                break;        
            }
            // The login page is reached from the entry page and from closing either popup, so all
            // of them are lowered here.
            case LoginSceneStates.LoginPage:
            {
                m_EntryPageController   .ChangeAlpha(0);
                m_LoginSignUpController .ChangeAlpha(0);
                m_AlreadyMemberController.ChangeAlpha(0);
                m_ForgetPasswordController.ChangeAlpha(0);
                m_LoginPageController   .ChangeAlpha(1);                
                break;        
            }
            case LoginSceneStates.SignUpPopup:
            {
                m_LoginPageController   .ChangeAlpha(.8f);
                m_LoginSignUpController .ChangeAlpha(1);                
                break;        
            }
            // Also lowers the forgot-password page, because closing it or pressing send lands in
            // this state.
            case LoginSceneStates.AlreadyMemberPopup:
            {
                m_LoginPageController   .ChangeAlpha(.8f);
                m_AlreadyMemberController.ChangeAlpha(1);
                m_ForgetPasswordController.ChangeAlpha(0);
                break;        
            }
            case LoginSceneStates.WelcomePage:
            {
                m_LoginPageController   .ChangeAlpha(0);
                m_LoginSignUpController .ChangeAlpha(0);
                m_AlreadyMemberController.ChangeAlpha(0);
                m_WelcomePageController.ChangeAlpha(1);
                break;        
            }
            case LoginSceneStates.ForgetPassword:
            {
                m_AlreadyMemberController.ChangeAlpha(0);
                m_ForgetPasswordController.ChangeAlpha(1);
                break;        
            }
            // A value with no case, such as StatisticsFacebookShare, changes no page but is still
            // stored as the current state.
            default:
            {
                break;        
            }
        }
        m_CurrentState = state;
    }

    /// <summary>
    /// Sets the five main pages to alpha 0, which through each ChangeAlpha also disables their
    /// input.
    /// </summary>
    private void HideAllCanvases()
    {
        m_LoginPageController   .ChangeAlpha(0);
        m_LoginSignUpController.ChangeAlpha(0);
        m_AlreadyMemberController.ChangeAlpha(0);
        m_WelcomePageController.ChangeAlpha(0);
        m_EntryPageController  .ChangeAlpha(0);
    }

    #region UI Events
    private void UIGetStartedButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.LoginPage);
    }
    private void UIFacebookLoginButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.WelcomePage);
        CheckInitialTutorialCompleted();
    }
    
    private void UIAlreadyMemberButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.AlreadyMemberPopup);
    }

    private void UISignUpWithEmailButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.SignUpPopup);
    }

    private void UISignUpPopupCloseButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.LoginPage);
    }

    /// <summary>
    /// Email login and the Facebook button take the same path: they switch to the welcome page and
    /// then run the tutorial check.
    /// </summary>
    private void UILoginButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.WelcomePage);
        CheckInitialTutorialCompleted();
    }

    private void CheckInitialTutorialCompleted()
    {
    }

    /// <summary>
    /// The game area is activated before SetAdjustmentGame is called on it, and this object is
    /// deactivated last. Deactivation runs OnDisable, which drops every button subscription until
    /// this object is enabled again.
    /// </summary>
    private void UIWelcomeStartTestButton_OnItemClicked()
    {
        m_GameAreaController.gameObject.SetActive(true);
        m_GameAreaController.SetAdjustmentGame();
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Same hand-off as starting the test, except the game area is told to skip the test.
    /// </summary>
    private void UIWelcomeSkipTestButton_OnItemClicked()
    {
        m_GameAreaController.gameObject.SetActive(true);
        m_GameAreaController.SkipTest();
        gameObject.SetActive(false);
    }


    private void UISignUpButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.WelcomePage);
    }
    #endregion UI Events
    /// <summary>
    /// Re-entry point into this scene's pages. It hides every page, clears _isAutoLogin and resets
    /// the current player's adjustment scores, then picks the welcome or entry page exactly as
    /// Start does.
    /// </summary>
    public void SetAdjustmentGames()
    {
        HideAllCanvases();
        _isAutoLogin = false;
        FirebaseController.Instance.Current_Player.m_AdjustmentScoreController.ResetScores();
        
        if (FirebaseController.Instance.ActiveAuthUser != null)
        {
            m_WelcomePageController.SetInformationFromAutoLogin(FirebaseController.Instance.ActiveAuthUser);
            ChangeState(LoginSceneStates.WelcomePage);
        }
        else
        {
            ChangeState(LoginSceneStates.EntryPage);
        }
    }

    private void UIForgetPasswordButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.ForgetPassword);
    }

    private void UIForgetPasswordCloseButton_OnItemClicked()
    {
        ChangeState(LoginSceneStates.AlreadyMemberPopup);
    }

    /// <summary>
    /// Values are assigned explicitly and skip 6 and 7; they only take on meaning through the
    /// switch in ChangeState.
    /// </summary>
    private enum LoginSceneStates 
    { 
        EntryPage           =   1,
        LoginPage           =   2,
        SignUpPopup         =   3,
        AlreadyMemberPopup  =   4,
        WelcomePage         =   5,

        StatisticsFacebookShare =   8,

        ForgetPassword      = 9,
    }
}
