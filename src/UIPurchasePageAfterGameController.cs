/*
 * Drives the purchase page shown after a game. ChangeAlpha fades the page in or out, fills the
 * four price labels from localized terms, and tracks which plan the player has highlighted. Clicks
 * on premium buttons arrive through a static event and move the highlight with
 * ChangeActiveStateOfButton. A click on the continue button sends the current selection to the
 * IAPController singleton. Each time the page becomes fully visible, the selection goes back to
 * the six-month plan and the scroll returns to the top.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIPurchasePageAfterGameController : MonoBehaviour {

    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Text m_MonthlyPrice;
    [SerializeField] private Text m_3MonthlyPrice;
    [SerializeField] private Text m_6MonthlyPrice;
    [SerializeField] private Text m_RemoveAdsPrice;

    [SerializeField] private UIPurchaseButtonColorModifier m_6MonthColorModifier;
    [SerializeField] private UIPurchaseButtonColorModifier m_3MonthColorModifier;
    [SerializeField] private UIPurchaseButtonColorModifier m_MonthlyColorModifier;
    [SerializeField] private UIPurchaseButtonColorModifier m_RemoveAdsColorModifier;

    /// <summary>
    /// Index 0 is the background color of the selected button and index 1 is the color of every
    /// unselected one, so the array needs at least two entries.
    /// </summary>
    [SerializeField] private Color[] m_ImageColors;

    [SerializeField] private Image m_WaitingIndicator;
    /// <summary>
    /// Handle to the looping spin of the waiting indicator; it is killed when the page hides.
    /// </summary>
    private Tween m_WaitingTween;

    [SerializeField] private ScrollRect m_Scroll;

    /// <summary>
    /// Plan that is sent on continue; it is reset to SixMonth each time the page is shown at full
    /// alpha and changed by premium button clicks.
    /// </summary>
    private PurchaseTypes m_SelectedItem;

    /// <summary>
    /// These are static events, so each += here must be matched by a -= in OnDisable, or the events
    /// would keep references to this component.
    /// </summary>
    private void OnEnable(){
        IAPController.OnProductsUpdated       += IAPController_OnProductsUpdated;
        UIPurchasePremiumButton.OnPurchaseItemClicked += UIPurchasePremiumButton_OnPurchaseItemClicked;
        UIAfterGamePurchasePageContinueButton.OnItemClicked += UIAfterGamePurchasePageContinueButton_OnItemClicked;
    }

    private void OnDisable(){
        IAPController.OnProductsUpdated     -= IAPController_OnProductsUpdated;
        UIPurchasePremiumButton.OnPurchaseItemClicked -= UIPurchasePremiumButton_OnPurchaseItemClicked;
        UIAfterGamePurchasePageContinueButton.OnItemClicked -= UIAfterGamePurchasePageContinueButton_OnItemClicked;
    }

    /// <summary>
    /// Only an actual change does anything: a second call with 1 is ignored, so the selection and
    /// prices are reset once per show. Any value below 1, such as 0.5 during a fade, counts as
    /// hidden and turns off input.
    /// </summary>
    public void ChangeAlpha( float f ){
        if( m_CanvasGroup.alpha != f ) {
            m_CanvasGroup.alpha = f;

            if( f >= 1f ) {
                SetButtonsAsDefualt();
                SetPrices();
                m_CanvasGroup.blocksRaycasts = true;
                m_CanvasGroup.interactable = true;
            } else {
                m_CanvasGroup.blocksRaycasts = false;
                m_CanvasGroup.interactable = false;
                StopWaitingIdicatorAnimation();
            }
        }
    }

    private void SetPrices(){
        // Returns the scroll view to the top before the labels change; 1 is the top for a vertical
        // normalized position.
        m_Scroll.verticalNormalizedPosition = 1;
        string firstPriceKey = "UI_Purchase_First_Bottom_Text";
        string secondPriceKey = "UI_Purchase_Second_Bottom_Text";
        string thirdPriceKey = "UI_Purchase_Third_Bottom_Text";
        string removeAdsPriceKey = "UI_Purchase_RemoveAds_Price_Text";

        // The labels come from localization terms, not from the products passed to the update
        // handler, so they show whatever text those terms hold.
        string firstBottomText = LocalizationManager.GetTermTranslation( firstPriceKey );
        string secondBottomText = LocalizationManager.GetTermTranslation( secondPriceKey );
        string thirdBottomText = LocalizationManager.GetTermTranslation( thirdPriceKey );
        string removeAdsBottomText = LocalizationManager.GetTermTranslation( removeAdsPriceKey );

        m_MonthlyPrice.text = firstBottomText;
        m_3MonthlyPrice.text = secondBottomText;
        m_6MonthlyPrice.text = thirdBottomText;
        m_RemoveAdsPrice.text = removeAdsBottomText;
    }

    /// <summary>
    /// The product array is ignored; an update only re-reads the localized terms.
    /// </summary>
    private void IAPController_OnProductsUpdated( Product[] obj ){
        SetPrices();
    }

    private void SetAsWait(){
        m_CanvasGroup.interactable = false;
        AnimateWaitingIndicator();
    }

    private void FinishWaiting(){
        m_CanvasGroup.interactable = true;
        StopWaitingIdicatorAnimation();
    }

    /// <summary>
    /// Sends the highlighted plan, which is SixMonth unless the player picked another plan since
    /// the page was last shown.
    /// </summary>
    private void UIAfterGamePurchasePageContinueButton_OnItemClicked(){
        GenericSingletonClass<IAPController>.Instance.PurchaseButtonClick( m_SelectedItem );
    }

    private void AnimateWaitingIndicator(){
        m_WaitingIndicator.enabled = true;
        // Adds 360 degrees around local Z every 2 seconds, and SetLoops(-1) repeats this until the
        // tween is killed.
        m_WaitingTween = m_WaitingIndicator.transform
        .DORotate( new Vector3( 0,0,360 ),2,RotateMode.LocalAxisAdd )
        .SetLoops( -1 );
    }

    private void StopWaitingIdicatorAnimation(){
        m_WaitingTween.Kill();
        m_WaitingIndicator.enabled = false;
    }

    /// <summary>
    /// Highlights six months and clears the other three, so exactly one button is active and it
    /// matches m_SelectedItem.
    /// </summary>
    private void SetButtonsAsDefualt(){
       m_SelectedItem = PurchaseTypes.SixMonth;
        ChangeActiveStateOfButton( PurchaseTypes.SixMonth, true );
        ChangeActiveStateOfButton( PurchaseTypes.ThreeMonth, false );
        ChangeActiveStateOfButton( PurchaseTypes.Month, false );
        ChangeActiveStateOfButton( PurchaseTypes.RemoveAds, false );
    }

    /// <summary>
    /// Each case pairs a button's color modifier with the Image on the same object; a type outside
    /// the four cases changes nothing.
    /// </summary>
    private void ChangeActiveStateOfButton( PurchaseTypes type, bool state ) {
        switch( type ) {
            case PurchaseTypes.SixMonth:
                if( state ) {
                    m_6MonthColorModifier.SetActiveColors();
                    m_6MonthColorModifier.GetComponent<Image>().color = m_ImageColors[0];
                } else {
                    m_6MonthColorModifier.SetInActiveColors();
                    m_6MonthColorModifier.GetComponent<Image>().color = m_ImageColors[1];
                }
                break;
            case PurchaseTypes.ThreeMonth:
                if( state ) {
                    m_3MonthColorModifier.SetActiveColors();
                    m_3MonthColorModifier.GetComponent<Image>().color = m_ImageColors[0];
                } else {
                    m_3MonthColorModifier.SetInActiveColors();
                    m_3MonthColorModifier.GetComponent<Image>().color = m_ImageColors[1];
                }
                break;
            case PurchaseTypes.Month:
                if( state ) {
                    m_MonthlyColorModifier.SetActiveColors();
                    m_MonthlyColorModifier.GetComponent<Image>().color = m_ImageColors[0];
                } else {
                    m_MonthlyColorModifier.SetInActiveColors();
                    m_MonthlyColorModifier.GetComponent<Image>().color = m_ImageColors[1];
                }
                break;
            case PurchaseTypes.RemoveAds:
                if( state ) {
                    m_RemoveAdsColorModifier.SetActiveColors();
                    m_RemoveAdsColorModifier.GetComponent<Image>().color = m_ImageColors[0];
                } else {
                    m_RemoveAdsColorModifier.SetInActiveColors();
                    m_RemoveAdsColorModifier.GetComponent<Image>().color = m_ImageColors[1];
                }
                break;
        }
    }

    /// <summary>
    /// Clears the old highlight before storing and highlighting the new type, so clicking the plan
    /// that is already selected deactivates it and then reactivates it, and it ends highlighted.
    /// </summary>
    private void UIPurchasePremiumButton_OnPurchaseItemClicked( PurchaseTypes type ){
        ChangeActiveStateOfButton( m_SelectedItem, false );
        m_SelectedItem = type;
        ChangeActiveStateOfButton( type, true );       
    }
}
