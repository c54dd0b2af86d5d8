/*
 * Shows or hides the sign-up canvas by setting its alpha, and turns on raycasts and interaction
 * only at an alpha of 1 or more.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UISignUpController : MonoBehaviour, ICanvasHolder {

    [SerializeField] private CanvasGroup m_CanvasGroup;

    private void Start(){

    }


    private void Update(){

    }

    /// <summary>
    /// There is no check for an unchanged value, so every call applies the input flags again.
    /// </summary>
    public void ChangeAlpha( float f ){
        m_CanvasGroup.alpha = f;

        if( f >= 1f ) {
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        } else {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }
}
