/// <summary>
/// Workout kinds: Non is the zero value, followed by Daily and four named categories.
/// </summary>
public enum WorkoutTypes
{
    Non,
    Daily,
    Arithmetic,
    Logical,
    Visual,
    Memory
}
