/// <summary>
/// The four game kinds, plus None for no kind.
/// </summary>
public enum GameCategories
{
    MemoryGame,
    ArithmeticGame,
    LogicGame,
    VisualGame,
    None
}
