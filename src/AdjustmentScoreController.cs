/// <summary>
/// Keeps an in-memory list of adjustment scores, each tagged with the category of the game that
/// produced it. AddScore appends an entry, asks the Firebase controller to push adjustment game
/// info, and then raises a pending-update flag. RecoverLatest hands that flag to its caller once
/// and clears it. The flag starts true, so the first RecoverLatest call reports an update even
/// before any score is added.
/// </summary>
public class AdjustmentScoreController
{
    #region Node Names

    private int _scoreIndex;
    private bool HasUpdated = true;

    #endregion

    #region Score Class

    private AdjustmentScoreList _scores = new AdjustmentScoreList();

    public AdjustmentScoreList Scores
    {
        get { return _scores; }
    }

    /// <summary>
    /// Passing null, or no argument, replaces the list with a fresh empty one instead of storing
    /// null.
    /// </summary>
    public void SetScores(AdjustmentScoreList scores = null)
    {
        if (scores == null)
        {
            _scores = new AdjustmentScoreList();
        }
        else
        {
            _scores = scores;
        }
    }

    public void ResetScores()
    {
        _scores.adjustmentScores.Clear();
    }

    public void AddScore(GameType gameType, int amount)
    {
        AdjustmentScore score = new AdjustmentScore();
        // The game type is stored as its category's int value, so several game types in one
        // category are not told apart later.
        score.gameCategoryIndex = (int) GameItemsController.Instance.GetGameCategoryFromType(gameType);
        score.score = amount;
        _scores.adjustmentScores.Add(score);

        SaveGameData();
        HasUpdated = true;
    }

    /// <summary>
    /// Read-and-clear: a second call with no AddScore in between yields false.
    /// </summary>
    public void RecoverLatest(ref bool hasUpdated)
    {
        hasUpdated = HasUpdated;
        HasUpdated = false;
    }

    #endregion

    private void SaveGameData()
    {
        FirebaseController.Instance.UpdateAdjustmentGameInfo();
    }
}
