/*
 * Picks an image sprite by premium state: slot 0 for non-premium users and slot 1 for premium
 * users. Where a slot is missing or empty, the image is disabled instead. The current state is
 * applied in OnEnable and in Start, and after that on each premium event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPremiumChangeObserverToImageSwap : MonoBehaviour {

    [SerializeField]
    private Image m_ItemImage;
    [SerializeField]
    private Sprite[] m_Sprites;

    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
        FirebaseController_OnPremiumActive(FirebaseController.Instance.IsPremiumUser);
    }

    private void OnDisable()
    {
        FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActive;
    }

    private void Start()
    {
        FirebaseController_OnPremiumActive(FirebaseController.Instance.IsPremiumUser);
    }

    private void FirebaseController_OnPremiumActive(bool isPremium)
    {
        if (isPremium)
        {
            // With a single sprite there is no premium variant, so premium users get no image.
            if (m_Sprites.Length > 1)
            {
                m_ItemImage.sprite = m_Sprites[1];
            }
            else
            {
                m_ItemImage.enabled = false;
            }
        }
        else
        {
            // m_Sprites needs at least one entry; a null first slot hides the image for
            // non-premium users.
            if (m_Sprites[0] == null)
            {
                m_ItemImage.enabled = false;
            }
            else
            {
                m_ItemImage.sprite = m_Sprites[0];
            }
        }
    }
}
