/// <summary>
/// Session kinds: single game, workout, adjustment, weekly competition, or Non.
/// </summary>
public enum GameStyles
{
    Non,
    SingleGame,
    Workout,
    Adjustment,
    WeeklyCompetition
}
