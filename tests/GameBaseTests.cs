using UnityEngine;
using Xunit;

public class GameBaseTests
{
    [Fact]
    public void NextPuzzleIsRequestedAfterTheDelayOnTheGameClock()
    {
        Engine.Reset();
        var game = new GameObject("game").AddComponent<PaperPlaneController>();
        bool? requested = null;
        game.OnNextPuzzleRequest += wrong => requested = wrong;

        game.CreatePuzzleWithDelay(true, 1f);
        Engine.Run(0.5f);
        Assert.Null(requested);
        Engine.Run(0.6f);
        Assert.True(requested);
    }
}
