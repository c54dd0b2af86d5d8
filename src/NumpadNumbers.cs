/// <summary>
/// Numpad digits; each member's value equals its digit, Zero being 0 and Nine 9.
/// </summary>
public enum NumpadNumbers
{
    Zero,
    One,
    Two,
    Three,
    Four,
    Five,
    Six,
    Seven,
    Eight,
    Nine
}
