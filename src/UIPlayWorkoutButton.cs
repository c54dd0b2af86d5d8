/*
 * Remembers the workout most recently chosen through UIWorkoutItemButton while enabled, and raises
 * a static event with that choice on click.
 */
using System;
using UnityEngine;

public class UIPlayWorkoutButton : UIButtonHelper
{
    public static event Action<WorkoutTypes> OnItemClicked = delegate { };

    /// <summary>
    /// Holds the enum's default value until an item click arrives, and keeps it while disabled.
    /// </summary>
    WorkoutTypes _selectedWorkout;

    public override void OnClicked()
    {
        base.OnClicked();
        OnItemClicked(_selectedWorkout);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        UIWorkoutItemButton.OnItemClicked += SetWorkoutItem;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        UIWorkoutItemButton.OnItemClicked -= SetWorkoutItem;
    }

    public void SetWorkoutItem(WorkoutTypes type)
    {
        _selectedWorkout = type;
    }
}
