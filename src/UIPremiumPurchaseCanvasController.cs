/*
 * Decides when the premium purchase page is shown or hidden, using a two-state machine in
 * ChangeState. Several static events open the page: the get-premium button, a non-premium user
 * picking a game or workout, and requests from the game area. The close button and a successful
 * premium activation hide it. For non-premium users, main menu changes to the games, workout or
 * stats pages are counted, and the page opens once the count reaches a remotely configured
 * interval. Start waits one second and then starts cloud message listening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPremiumPurchaseCanvasController : MonoBehaviour
{
    #region Holders and Basic Window
    private enum States { HideAll, PurchaseGeneral }
    #endregion

    #region Variables
    [SerializeField] private UIPurchasePageController m_PurchasePageControllerGeneral;

    private States m_CurrentState;
    /// <summary>
    /// Starts at -1, so the first counted menu change only brings it to 0. With an interval of 3,
    /// the page opens on the fourth counted change, and after the reset to 0 on every third one.
    /// </summary>
    private int m_MainMenuSelectedActionCount = -1;

    #endregion

    #region Events
    /// <summary>
    /// Set to an empty delegate so it can be raised without a null check even when nothing listens.
    /// </summary>
    public static event System.Action OnPremiumCanvasHide = delegate () { };
    #endregion

    #region Unity Functions

    private void OnEnable()
    {
        UIGetPremiumButton.OnItemClicked += UIGetPremiumButton_OnItemClicked;
        UIGameItem.OnGameItemSelectedByNonPremium += UIGameItem_OnGameItemSelectedByNonPremium;
        UIWorkoutItemButton.OnItemClickedByNonPremiumUser += UIWorkoutItemButton_OnItemClickedByNonPremiumUser;

        UIPurchasePageCloseButton.OnItemClicked += UIPurchasePageCloseButton_OnItemClicked;
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        UIGameAreaController.OnPremiumPageRequested += UIGameAreaController_OnPremiumPageRequested;
        UIMainMenuController.OnMainMenuStateChanged += UIMainMenuController_OnMainMenuStateChanged;
    }

    private void OnDisable()
    {
        UIGetPremiumButton.OnItemClicked -= UIGetPremiumButton_OnItemClicked;
        UIGameItem.OnGameItemSelectedByNonPremium -= UIGameItem_OnGameItemSelectedByNonPremium;
        UIWorkoutItemButton.OnItemClickedByNonPremiumUser -= UIWorkoutItemButton_OnItemClickedByNonPremiumUser;

        UIPurchasePageCloseButton.OnItemClicked -= UIPurchasePageCloseButton_OnItemClicked;
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
        UIGameAreaController.OnPremiumPageRequested -= UIGameAreaController_OnPremiumPageRequested;
        UIMainMenuController.OnMainMenuStateChanged -= UIMainMenuController_OnMainMenuStateChanged;
    }

    private void Awake()
    {
        // Hiding in Awake sets the page to alpha 0 before the first frame and also raises
        // OnPremiumCanvasHide once.
        ChangeState(States.HideAll);
    }

    private IEnumerator Start()
    {
        // Start runs as a coroutine, so this wait does not hold up other startup code.
        yield return new WaitForSeconds(1f);
        FirebaseCloudMessageController.Instance.StartListening();
    }
    #endregion

    #region Private Functions
    // BASE FUNCTION
    private void ChangeState(States s)
    {
        m_CurrentState = s;

        switch (m_CurrentState)
        {
            case States.HideAll:
                m_PurchasePageControllerGeneral.ChangeAlpha(0f);
                // Raised on every hide, including from Awake, the close button and premium
                // activation.
                OnPremiumCanvasHide();
                break;

            case States.PurchaseGeneral:
                m_PurchasePageControllerGeneral.ChangeAlpha(1f);
                break;
        }
    }

    private void UIMainMenuController_OnMainMenuStateChanged(UIMainMenuController.MainMenuTypes state)
    {
        if (!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            if (state == UIMainMenuController.MainMenuTypes.Games || 
                state == UIMainMenuController.MainMenuTypes.Workout || 
                state == UIMainMenuController.MainMenuTypes.Stats)
            {
                m_MainMenuSelectedActionCount++;
            }

            // The check runs on every state change, counted or not, and compares the int count
            // with a double from remote config.
            if(m_MainMenuSelectedActionCount >= GenericSingletonClass<FirebaseRemoteConfigController>.Instance.GetRemoteDoubleValue(FirebaseRemoteConfigController.ConfigEnums.AnimatedPurchasePageShowingInterval))
            {
                ChangeState(States.PurchaseGeneral);
                m_MainMenuSelectedActionCount = 0;
            }
        }
    }
    #endregion

    #region Listener Functions
    private void UIGetPremiumButton_OnItemClicked()
    {
        ChangeState(States.PurchaseGeneral);
    }


    private void UIPurchasePageCloseButton_OnItemClicked()
    {
        ChangeState(States.HideAll);
    }


    private void UIGameItem_OnGameItemSelectedByNonPremium(GameItem obj)
    {
        ChangeState(States.PurchaseGeneral);
    }


    private void FirebaseController_OnPremiumActive(bool result)
    {
        // Only a true result closes the page; a false one leaves it as it is.
        if(result)
        {
            ChangeState(States.HideAll);
        }
    }


    private void UIWorkoutItemButton_OnItemClickedByNonPremiumUser(WorkoutTypes obj)
    {
        ChangeState(States.PurchaseGeneral);
    }

    private void UIGameAreaController_OnPremiumPageRequested()
    {
        ChangeState(States.PurchaseGeneral);
    }

    public void ShowPurchasePage()
    {
        ChangeState(States.PurchaseGeneral);
    }
    #endregion
}
