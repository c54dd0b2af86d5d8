// GameController's own eight games, played from the games page as a player does: each answer is decided from what
// the screen shows. What the game reports (score, streak, right/wrong mark, game end) is heard on its static events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ClassicGameTests : HostTest
{
    static readonly List<int> Scores = new(), Streaks = new();
    static readonly List<bool> Answers = new();
    static readonly List<FirebaseGameInfo> Ends = new();

    static ClassicGameTests()
    {
        GameController.OnGameScoreUpdated += (_, total) => Scores.Add(total);
        GameController.OnCorrectStreakChanged += Streaks.Add;
        CorrectWrongIndicatorController.OnAnswerGiven += Answers.Add;
        GameController.OnGameCompleted += Ends.Add;
    }

    public ClassicGameTests()
    {
        Scores.Clear(); Streaks.Clear(); Answers.Clear(); Ends.Clear();
    }

    // ---- one test per game: the puzzle shows, the right answer scores and starts a streak ----

    [Fact] public void Order() => RightAnswerScores("Order", true, "balloon", PlayOrder);
    [Fact] public void Cubes() => RightAnswerScores("Cubes", true, "Cube_", PlayCubes);
    [Fact] public void Path() => RightAnswerScores("Train Path", false, "Path_", PlayPath);
    [Fact] public void Math() => RightAnswerScores("Quick Math", false, "leftEq", PlayMath);
    [Fact] public void ThreeCups() => RightAnswerScores("Three Cups", true, "Cup_", PlayThree);
    [Fact] public void MemoryCards() => RightAnswerScores("Memory Cards", false, "MemoryCard", PlayMemory);
    [Fact] public void CardPairs() => RightAnswerScores("Card Match", false, "Card(Clone)", PlayCard);

    void RightAnswerScores(string game, bool premium, string shown, Action play)
    {
        Assert.Contains(shown, StartGame(game, premium));
        play();
        Assert.True(Answers.Count > 0 && Answers.All(right => right)); // Path marks each train it sends
        Assert.Equal(new[] { 1 }, Streaks);
        Assert.True(Scores.Last() > 0);
        Assert.Contains("m_ScoreText \"" + Scores.Last() + "\"", Do("wait 1"));
    }

    // ---- Balance, and the shared rules on it: a wrong answer, the level rise, the time-out ----

    [Fact]
    public void WrongAnswerCostsTime_LevelRisesAfterIncreaseAmount_TimeOutEndsWithScore()
    {
        string screen = StartGame("Balance", false);
        int before = Clock(screen);
        screen = Tap(BalanceButton(Items(screen), right: false));
        Assert.Equal(new[] { false }, Answers);
        Assert.True(Clock(screen) <= before - 3, "the wrong answer costs 3 s");
        Assert.Equal(0, Scores.Last());

        // difficultyIncreaseAmount is 2 in every row: two right answers take the level from 0 to 1 (row 1: three buttons).
        PlayBalance();
        PlayBalance();
        Assert.Equal(3, Items(Do("wait 2")).Count(i => i.Show == "<generic_button_sprite>"));
        PlayBalance();
        Assert.Equal(new[] { 20, 40, 64 }, Scores.Where(s => s > 0)); // base 20, + 4 a level from the third answer

        Do("wait 60");
        FirebaseGameInfo end = Assert.Single(Ends);
        Assert.Equal(FirebaseGameInfo.GameEndTypes.GameCompleted, end.GameEndingType);
        Assert.Equal(GameType.BALANCE, end.Game_Type);
        Assert.True(end.EndScore >= 64);
        Assert.Equal(Scores.Last(), end.EndScore);
        Assert.Contains("UIGameStatsContinueButton [button]", Host.Screen());
    }

    // Five restarted games with a right answer each, then one played out without: the stats page ranks it sixth.
    [Fact]
    public void LatestGameBelowTheTopFiveShowsItsRank()
    {
        StartGame("Balance", false);
        for (int i = 0; i < 5; i++)
        {
            PlayBalance();
            Do("click PauseButton", "click UIRestartGameButton");
            if (i == 4) System.Threading.Thread.Sleep(1100); // a game's starting time is kept to the second
            Do("click UISkipTutorialButton", "wait 4");
        }
        Assert.Contains("m_RankBackground <m_RankBackgrounds[1]>\nm_ScoreText \"0\"\nm_RankText \"6\"", Do("wait 62"));
    }

    // Two answers within the first one's score animation: the score shows the latest total.
    [Fact]
    public void QuickRightAnswersShowTheLatestTotal()
    {
        StartGame("Quick Math", false);
        Do(MathTap());
        Do(MathTap(), "wait 2");
        Assert.Equal(new[] { true, true }, Answers);
        Assert.Contains("m_ScoreText \"" + Scores.Last() + "\"", Host.Screen());
    }

    // A button pressed again before its press animation ends grows back to its own size.
    [Fact]
    public void ButtonPressedTwiceQuicklyGrowsBackToItsSize()
    {
        UnityEngine.Transform button = new UnityEngine.GameObject("Button").transform;
        GenericSingletonClass<ButtonAnimatorUtil>.Instance.ButtonPressAnimation(button);
        Do("wait 0.1");
        GenericSingletonClass<ButtonAnimatorUtil>.Instance.ButtonPressAnimation(button);
        Do("wait 1");
        Assert.Equal(UnityEngine.Vector3.one, button.localScale);
    }

    // ---- the fault: at the last row of gameParameters, CARD, PATH and THREE stopped the clock, so time never ran out ----

    [Theory]
    [InlineData("CARD", "Card Match", false)]
    [InlineData("PATH", "Train Path", false)]
    [InlineData("THREE", "Three Cups", true)]
    public void GameAtItsLastRowStillEndsByTime(string code, string game, bool premium)
    {
        // A seed whose row list for the game has one row: the first right answer is given at the last row.
        var seed = Seed;
        var rows = (Newtonsoft.Json.Linq.JArray)seed["Game_List"][code]["gameParameters"];
        while (rows.Count > 1) rows.RemoveAt(rows.Count - 1);
        StartWith(("firebase_db.json", seed.ToString()));

        StartGame(game, premium);
        (code == "CARD" ? PlayCard : code == "PATH" ? PlayPath : (Action)PlayThree)();
        Assert.True(Scores.Last() > 0);
        Do("wait 62");
        Assert.Equal(FirebaseGameInfo.GameEndTypes.GameCompleted, Assert.Single(Ends).GameEndingType);
    }

    // ---- playing: each reads the screen and gives one right answer ----

    // One scale: its lower sack holds the heavier item; the answer is the button framing that item.
    void PlayBalance() => Tap(BalanceButton(Items(Do("wait 2")), right: true));

    static Item BalanceButton(List<Item> s, bool right)
    {
        Item low = s.Where(i => i.Name is "LeftSack" or "RightSack").OrderBy(i => i.Y).First();
        string heavy = Index(s[s.IndexOf(low) + 1].Show);
        return s.First(i => i.Show.StartsWith("<framed_item_sprites[") && (Index(i.Show) == heavy) == right);
    }

    // Pop the balloons from the smallest number up.
    void PlayOrder()
    {
        List<Item> s = Items(Host.Screen());
        foreach (int value in s.Where(i => i.Name == "Value").Select(i => int.Parse(Text(i))).OrderBy(v => v).ToList())
            s = Items(Tap(s.First(i => i.Name == "Value" && Text(i) == value.ToString())));
    }

    // Count the cubes once they have all come in (the number pad shows), then key the number.
    void PlayCubes()
    {
        int cubes = Items(Until(s => s.Contains("Key0 [button]"))).Count(i => i.Name.StartsWith("Cube_"));
        foreach (char digit in cubes.ToString()) Do("click Key" + digit);
        Do("wait 1");
    }

    // Follow each train down its rail, crossing every rung it meets, and tap the hole where it ends.
    void PlayPath()
    {
        List<Item> s = Items(Host.Screen());
        float[] rails = s.Where(i => i.Name.StartsWith("Line_")).Select(i => Points(i)[0].x).ToArray();
        var rungs = s.Where(i => i.Name.StartsWith("Path_")).Select(Points).OrderByDescending(p => p[0].y).ToList();
        float Rail(float x) => rails.OrderBy(r => System.Math.Abs(r - x)).First();
        foreach (Item train in s.Where(i => i.Name == "Train(Clone)").ToList())
        {
            float x = Rail(train.X);
            foreach (var p in rungs)
                if (System.Math.Abs(p[0].x - x) < 0.5f) x = Rail(p[1].x);
                else if (System.Math.Abs(p[1].x - x) < 0.5f) x = Rail(p[0].x);
            Tap(s.First(i => i.Name == "Hole" && System.Math.Abs(i.X - x) < 0.1f));
        }
        Do("wait 3");
    }

    // "a _ b = c": the operator that makes it true.
    void PlayMath() => Do(MathTap(), "wait 1");

    static string MathTap()
    {
        List<Item> s = Items(Host.Screen());
        int[] n = Regex.Matches(Text(s.First(i => i.Name == "leftEq")) + " " + Text(s.First(i => i.Name == "rightEq")), @"\d+")
            .Select(m => int.Parse(m.Value)).ToArray();
        string op = n[0] + n[1] == n[2] ? "plus" : n[0] - n[1] == n[2] ? "minus" : n[0] * n[1] == n[2] ? "mul" : "div";
        return "tapon " + op;
    }

    // See which cup the ball is under when it is lifted, follow that cup through the shuffle, tap it (the cup's
    // sprite stands above its base point).
    void PlayThree()
    {
        List<Item> s = Items(Until(x => x.Contains("Ball @")));
        string cup = s[s.FindIndex(i => i.Name == "Ball") - 1].Name;
        Item at = Items(Do("wait 5")).First(i => i.Name == cup && i.Show == "<three_cup_sprite>");
        Tap(at with { Y = at.Y + 1 });
        Do("wait 2");
    }

    // Remember the pictures on the cards in reading order, then tap the matching buttons in that order.
    void PlayMemory()
    {
        List<Item> s = Items(Until(x => x.Contains("Tap to continue")));
        var pictures = s.Where(i => i.Name == "Image").OrderByDescending(i => System.Math.Round(i.Y)).ThenBy(i => i.X).Select(i => i.Show).ToList();
        s = Items(Until(x => Items(x).Any(i => i.Show == "<generic_button_sprite>" && i.Y > -7)));
        foreach (string picture in pictures) Tap(s.First(i => i.Show == picture && i.Name != "Image"));
        Do("wait 1.5");
    }

    // Remember the faces while they show; once they are turned, tap the two cards of one pair.
    void PlayCard()
    {
        List<Item> faces = Items(Until(x => x.Contains("<card_sprites["))).Where(i => i.Name == "Card(Clone)").ToList();
        Until(x => !x.Contains("<card_sprites["));
        foreach (Item card in faces.Where(i => i.Show == faces[0].Show)) Tap(card);
        Do("wait 2.5");
    }

    // ---- helpers ----

    static string Until(Func<string, bool> shows)
    {
        for (int i = 0; i < 100; i++)
        {
            string screen = Do("wait 0.1");
            if (shows(screen)) return screen;
        }
        throw new Xunit.Sdk.XunitException("not shown:\n" + Host.Screen());
    }

    static string Tap(Item i) => Do(At(i));
    static string Text(Item i) => Regex.Match(i.Show, "^\"(.*?)\"").Groups[1].Value.Trim();
    static string Index(string show) => Regex.Match(show, @"\[(\d+)\]").Groups[1].Value;
    static (float x, float y)[] Points(Item i) => Regex.Matches(i.Show, @"(-?[\d.]+),(-?[\d.]+)").Select(m => (F(m.Groups[1].Value), F(m.Groups[2].Value))).ToArray();
}
