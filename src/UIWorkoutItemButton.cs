using System;
using UnityEngine;

public class UIWorkoutItemButton : UIButtonHelper
{
    [SerializeField]
    private WorkoutTypes m_ItemType;

    public static event Action<WorkoutTypes> OnItemClicked = delegate { };
    public static event Action<WorkoutTypes> OnItemClickedByNonPremiumUser = delegate { };

    public override void OnClicked()
    {
        base.OnClicked();

        // Only the daily workout is open to a non-premium user, as UIWorkOutController shows it.
        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser || m_ItemType == WorkoutTypes.Daily)
            OnItemClicked(m_ItemType);
        else
            OnItemClickedByNonPremiumUser(m_ItemType);
    }
}
