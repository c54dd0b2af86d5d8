/// <summary>
/// Turn direction kept as a sign, so it can multiply an angle to set which way it turns.
/// </summary>
public enum RotationDirection
{
    Clockwise = -1,
    CounterClockwise = 1
}
