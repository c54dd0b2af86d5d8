/// <summary>
/// Gender choices; None is first, so it is the default.
/// </summary>
public enum Genders
{
    None,
    Male,
    Female
}
