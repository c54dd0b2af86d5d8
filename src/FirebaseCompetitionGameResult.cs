/// <summary>
/// Holds a player's competition result; the ranking and average fields stay at -1 until they are
/// set.
/// </summary>
[System.Serializable]
public class FirebaseCompetitionGameResult
{
    public int Player_Score;
    public int Player_Better_Than = -1;
    public int Player_Global_Rank = -1;
    public double Global_Average = -1;
}
