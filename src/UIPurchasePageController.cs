/*
 * Controls the standalone purchase page. ChangeAlpha shows or hides it: when it becomes fully
 * visible, the four price labels are refreshed from localized terms, and when it hides, input is
 * turned off and the waiting spinner stops. Product updates from IAPController also refresh the
 * labels. Events are subscribed only while the component is enabled.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIPurchasePageController : MonoBehaviour, ICanvasHolder {

    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Text m_MonthlyPrice;
    [SerializeField] private Text m_3MonthlyPrice;
    [SerializeField] private Text m_6MonthlyPrice;
    [SerializeField] private Text m_RemoveAdsPrice;

    [SerializeField] private Image m_WaitingIndicator;
    private Tween m_WaitingTween;


    private void OnEnable(){
        IAPController.OnProductsUpdated       += IAPController_OnProductsUpdated;
        UIPurchasePremiumButton.OnPurchaseItemClicked += UIPurchasePremiumButton_OnPurcahseItemClicked;
    }

    private void OnDisable(){
        IAPController.OnProductsUpdated     -= IAPController_OnProductsUpdated;
        UIPurchasePremiumButton.OnPurchaseItemClicked -= UIPurchasePremiumButton_OnPurcahseItemClicked;
    }

    public void ChangeAlpha( float f ){
        // Does nothing when alpha is unchanged, so repeated calls with 1 do not re-read the
        // prices.
        if( m_CanvasGroup.alpha != f ) {
            m_CanvasGroup.alpha = f;

            if( f >= 1f ) {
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

    /// <summary>
    /// The first, second and third terms go to the monthly, three-month and six-month labels, in
    /// that order.
    /// </summary>
    private void SetPrices(){

        string firstPriceKey = "UI_Purchase_First_Bottom_Text";
        string secondPriceKey = "UI_Purchase_Second_Bottom_Text";
        string thirdPriceKey = "UI_Purchase_Third_Bottom_Text";
        string removeAdsPriceKey = "UI_Purchase_RemoveAds_Price_Text";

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
    /// Ignores the product array and re-reads the localized terms.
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

    private void AnimateWaitingIndicator(){
        m_WaitingIndicator.enabled = true;
        // Spins the indicator 360 degrees every 2 seconds and loops until it is killed.
        m_WaitingTween = m_WaitingIndicator.transform
        .DORotate( new Vector3( 0,0,360 ),2,RotateMode.LocalAxisAdd )
        .SetLoops( -1 );
    }

    private void StopWaitingIdicatorAnimation(){
        m_WaitingTween.Kill();
        m_WaitingIndicator.enabled = false;
    }

    private void UIPurchasePremiumButton_OnPurcahseItemClicked( PurchaseTypes type ){
       
    }
}
