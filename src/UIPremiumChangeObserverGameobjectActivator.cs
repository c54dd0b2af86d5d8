/*
 * Shows or hides m_TargetObject by the user's premium state. The object is active when that state
 * equals m_ToActivate. Start applies the current state, and the event keeps it in step while this
 * component is enabled.
 */
using UnityEngine;

public class UIPremiumChangeObserverGameobjectActivator : MonoBehaviour {

    [SerializeField]
    private GameObject m_TargetObject;
    [SerializeField]
    private bool m_ToActivate = true;

    private void OnEnable()
    {
        FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActive;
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
        // With m_ToActivate false the rule inverts, so the object shows only for non-premium
        // users.
        if (isPremium == m_ToActivate)
        {
            m_TargetObject.SetActive(true);
        }
        else
        {
            m_TargetObject.SetActive(false);
        }
    }
}
