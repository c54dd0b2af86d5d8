// The main menu and the flow around the games, played through the host as a signed-in user.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    /// <summary>
    /// The signed-in user's id, which keys that user's entries in Game_Histories, users and the
    /// competition leaderboard.
    /// </summary>
    static string Uid => Firebase.ActiveAuthUser.UserId;
    /// <summary>
    /// The ints in StaticValues lists are game-type numbers; the cast to GameType gives that game's
    /// item.
    /// </summary>
    static GameItem Item(int type) => GameItemsController.Instance.GetSpecificGameItem((GameType)type);

    // Skips the tutorial, plays until the time is out and returns the page that follows.
    static string PlayOut() => Do("click UISkipTutorialButton", "wait 66");

    // The texts a page shows in the lines named NAME, in screen order.
    static string[] Texts(string screen, string name) =>
        Regex.Matches(screen, "^" + name + "(?: @\\S+)? \"([^\"]*)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void AdjustmentTestPlaysEachGameThenStoresTheScoresAndOpensTheMenu()
    {
        SignUp();
        Do("click UIWelcomeStartTestButton");
        // ToArray keeps the game order, so scores can be compared entry by entry with the stored
        // list.
        int[] games = Firebase.StaticValues.AdjustmentGames.ToArray();
        string summary = "";
        foreach (int g in games)
        {
            // Each game of the test starts on its tutorial page, which shows that game's
            // description.
            Assert.Contains("m_TutorialDesc \"" + Item(g).TutorialDescription + "\"", Host.Screen());
            // Only the last game's summary is kept; it lists an Amount per category, which is
            // compared with the stored scores.
            summary = PlayOut();
            Assert.Contains("UIContinueButton [button]", summary);
            Do("click UIContinueButton");
        }
        Assert.Contains("UIStatisticsContinueButton [button]", Host.Screen());
        Assert.Contains("UIAfterGamePurchasePageCloseButton [button]", Do("click UIStatisticsContinueButton"));
        Assert.Contains("GamesTab [button off]", Do("click UIAfterGamePurchasePageCloseButton"));

        // adjustmentScores is an object; its property values are taken in stored order and matched
        // position by position with games.
        var scores = Me["AdjustmentScoreList"]["adjustmentScores"].Children<JProperty>().Select(p => p.Value).ToArray();
        Assert.Equal(games.Select(g => (int)Item(g).Category), scores.Select(s => (int)s["gameCategoryIndex"]));
        // The stored score strings must equal the Amount texts in screen order.
        Assert.Equal(Texts(summary, "Amount"), scores.Select(s => (string)s["score"]));
        Assert.True((bool)Me["HasInitialTutorialCompleted"]);
    }

    [Fact]
    public void SkipTestGoesStraightToTheGamesPage()
    {
        SignUp();
        string games = Games();
        Assert.Contains("GamesTab [button off]", games);
        // The Balance tile is shown at position 50,-1320 on the games page.
        Assert.Contains("m_GameText @50,-1320 \"Balance\"", games);
    }

    [Fact]
    public void PlayingAGameStoresItsHistoryAndReturnsToTheMenu()
    {
        SignUp();
        Games();
        Assert.Contains("m_GameNameText \"Balance\"", Do("click Balance"));
        Assert.Contains("UISkipTutorialButton [button]", Do("click UIStartTheGameButton"));
        // Once the tutorial is skipped, the clock starts at one minute.
        Assert.Contains("textMesh \"01:00\"", Do("click UISkipTutorialButton"));
        // 62 seconds let the 60-second clock run out with room to spare.
        string stats = Do("wait 62");
        Assert.Contains("UIGameStatsContinueButton [button]", stats);
        string statistics = Do("click UIGameStatsContinueButton");
        Assert.Contains("UIStatisticsContinueButton [button]", statistics);
        Assert.DoesNotContain("UIGameStatsContinueButton", statistics);
        Assert.Contains("UIAfterGamePurchasePageCloseButton [button]", Do("click UIStatisticsContinueButton"));
        Assert.Contains("GamesTab [button off]", Do("click UIAfterGamePurchasePageCloseButton"));

        var history = Db["Game_Histories"][Uid]["BALANCE"];
        // Single requires exactly one stored game for Balance.
        var played = history["Game_Info"].Children<JProperty>().Single().Value;
        Assert.Equal("GameCompleted", (string)played["GameEndingType_string"]);
        // The first m_ScoreText on the stats page is the score stored for that game.
        Assert.Equal(Texts(stats, "m_ScoreText")[0], (string)played["EndScore"]);
        // With one game played, its score is the best score.
        Assert.Equal((int)played["EndScore"], (int)history["Best_Score"]);
    }

    // Four restarted games score 0 as the played one does; it comes fifth and its row is the current one.
    [Fact]
    public void LatestGameRankedFifthIsTheCurrentRow()
    {
        SignUp();
        Games();
        Do("click Balance", "click UIStartTheGameButton");
        // Each round skips the tutorial, plays 4 s and restarts, which leads back to the tutorial
        // page, so four restarted games are stored.
        for (int i = 0; i < 4; i++) Do("click UISkipTutorialButton", "wait 4", "click PauseButton", "click UIRestartGameButton");
        System.Threading.Thread.Sleep(1100); // a game's starting time is kept to the second
        string stats = PlayOut();
        // The three lines must follow each other in this order: the highlighted background, score
        // 0 and rank 5.
        Assert.Contains("m_RankBackground <m_RankBackgrounds[1]>\nm_ScoreText \"0\"\nm_RankText \"5\"", stats);
    }

    [Fact]
    public void PauseResumeReplayRestartAndQuitDoWhatTheGameSays()
    {
        SignUp();
        Games();
        Do("click Balance", "click UIStartTheGameButton", "click UISkipTutorialButton", "wait 4");
        string paused = Do("click PauseButton", "wait 5");
        Assert.Contains("UIQuitGameButton [button]", paused);
        Assert.DoesNotContain("PauseButton [button]", paused);
        string resumed = Do("click ResumeButton");
        // The 5 s spent paused do not count against the clock.
        Assert.Contains("textMesh \"00:58\"", resumed);
        Assert.DoesNotContain("UIQuitGameButton", resumed);

        // Replay goes back to the tutorial page, as restart does below.
        Assert.Contains("UISkipTutorialButton [button]", Do("click PauseButton", "click UIReplayGameButton"));
        Do("click UISkipTutorialButton", "wait 4");
        Assert.Contains("UISkipTutorialButton [button]", Do("click PauseButton", "click UIRestartGameButton"));
        Do("click UISkipTutorialButton", "wait 4");
        Assert.Contains("GamesTab [button off]", Do("click PauseButton", "click UIQuitGameButton"));

        var ends = Db["Game_Histories"][Uid]["BALANCE"]["Game_Info"].Children<JProperty>().Select(p => (string)p.Value["GameEndingType_string"]);
        // The replayed game leaves no entry: only the restarted game and then the quit game are
        // stored, in that order.
        Assert.Equal(new[] { "GameRestarted", "GameQuit" }, ends);
    }

    [Fact]
    public void LockedGameAndWorkoutOpenThePurchasePageUntilPremium()
    {
        SignUp();
        Games();
        // Order is locked for normal users at the selected level, so clicking it must open the
        // purchase page.
        Assert.False(Firebase.GetSelectedLevel(GameType.ORDER).IsGameAvaliableForNormalUsers);
        string page = Do("click Order");
        Assert.Contains("UIPurchasePageCloseButton [button]", page);
        Assert.DoesNotContain("UIStartTheGameButton", page);
        Do("click UIPurchasePageCloseButton", "click WorkoutTab");
        page = Do("click MemoryWorkout", "wait 4");
        Assert.Contains("UIPurchasePageCloseButton [button]", page);
        Assert.DoesNotContain("UIStartTheGameButton", page);

        // The purchase page is already open from MemoryWorkout, so only the month plan is bought
        // here.
        BuyPremium();
        // After buying, the same workout opens its start page instead of the purchase page.
        Assert.Contains("m_GameCategoryText \"Memory\"", Do("click WorkoutTab", "click MemoryWorkout", "wait 4"));
        Assert.Contains("m_GameNameText \"Order\"", Do("click UIGameStartHomeButton", "click GamesTab", "click Order"));
    }

    [Fact]
    public void DailyWorkoutIsStoredAndPlayedGameByGame()
    {
        SignUp();
        Games();
        string start = Do("click WorkoutTab", "click DailyWorkout", "wait 4");
        // Db parses the file again on each call; the one property named after the uid anywhere
        // under WorkoutsHistory must be unique, or Single throws.
        JToken Daily() => ((JObject)Db["WorkoutsHistory"]).Descendants().OfType<JProperty>().Single(p => p.Name == Uid).Value["Daily"]["workoutList"];
        // The game types of the daily list, in stored order.
        int[] list = Daily().Children<JProperty>().Select(p => (int)p.Value["gameTypeInt"]).ToArray();
        Assert.True(list.Length > 1);
        for (int i = 0; i < list.Length; i++)
        {
            // Each start page names the next game of the list.
            Assert.Contains("m_GameNameText \"" + Item(list[i]).GameName + "\"", start);
            Do("click UIStartTheGameButton");
            string stats = PlayOut();
            Assert.Contains("UIGameStatsContinueButton [button]", stats);
            // After the stats pages comes the next game's start page; after the last game, the
            // games page.
            start = Do("click UIGameStatsContinueButton", "click UIStatisticsContinueButton");
            // List items are keyed by their index as a string: "0", "1" and so on.
            var item = Daily()[i.ToString()];
            Assert.True((bool)item["hasCompleted"]);
            var played = Db["Game_Histories"][Uid][((GameType)list[i]).ToString()]["Game_Info"].Children<JProperty>().Last().Value;
            // The newest history entry for the game is marked as a daily-workout game.
            Assert.Equal((int)WorkoutTypes.Daily, (int?)played["WorkoutType"]);
            Assert.Equal(Texts(stats, "m_ScoreText")[0], (string)item["gameScore"]);
            // The next item is still open, so games are marked done one at a time.
            if (i + 1 < list.Length) Assert.False((bool)Daily()[(i + 1).ToString()]["hasCompleted"]);
        }
        Assert.Contains("GamesTab [button off]", start);
    }

    [Fact]
    public void WeeklyCompetitionPlaysItsGamesAndShowsTheNewBest()
    {
        SignUp();
        Games();
        string page = Do("click UICompetitionButton");
        // For example "3 Days 04 Hours 15 Mins".
        Assert.Matches("RemainingTime \"\\d+ Days \\d\\d Hours \\d\\d Mins\"", page);
        // With no competition game played yet, the best score shows a dash.
        Assert.Contains("m_BestScore \"Best Score : -\"", page);
        Assert.Contains("m_UsernameText \"Bob\"", page);

        Do("click UIStartChallengeButton");
        int sum = 0;
        foreach (int g in Firebase.StaticValues.WeeklyCompetitionGames)
        {
            Assert.Contains("m_TutorialDesc \"" + Item(g).TutorialDescription + "\"", Host.Screen());
            // The clock starts at the game's competitionDuration; for example, 45 gives "00:45".
            Assert.Contains(string.Format("textMesh \"00:{0:00}\"", Firebase.GetSelectedLevel((GameType)g).competitionDuration), Do("click UISkipTutorialButton"));
            string summary = Do("wait 62");
            // Name and Amount lines are parallel lists; for example, Names [Logic, Memory],
            // Amounts [20, 0] and a Memory game add 0 to the total.
            sum += int.Parse(Texts(summary, "Amount")[Texts(summary, "Name").ToList().IndexOf(Item(g).GameCategoryName)]);
            Do("click UIContinueButton");
        }
        Assert.True(sum > 0);
        // After the last game the after-game purchase page is shown; closing it opens the
        // competition result.
        string result = Do("click UIAfterGamePurchasePageCloseButton");
        Assert.Contains("m_BestScore \"Best Score : " + sum + "\"", result);
        Assert.Contains("m_ScoreText @0,-20 \"" + sum + "\"", result);
        // The leaderboard is keyed by the competition id, then the uid.
        Assert.Equal(sum, (int)Db["WeeklyCompetitionLeaderboards"][Firebase.StaticValues.WeeklyCompetitionId.ToString()][Uid]["Best_Score"]);
        // The new best is still shown when the competition page is opened again.
        Assert.Contains("m_BestScore \"Best Score : " + sum + "\"", Do("click UIGameStartHomeButton", "click UICompetitionButton"));
    }

    [Fact]
    public void EditProfileSavesTheAnswersAndSaysSo()
    {
        SignUp();
        Games();
        Do("click MoreTab", "click UIProfileButton", "select Gender 1", "select Education 2", "select Work 3");
        // The picker click reads PICKED_DATE; clearing it in finally keeps the value away from
        // later tests.
        Environment.SetEnvironmentVariable("PICKED_DATE", "1985-07-14");
        try { Assert.Contains("m_DateText \"14/07/1985\"", Do("click UIBirtdatePickerButton")); }
        finally { Environment.SetEnvironmentVariable("PICKED_DATE", null); }
        Assert.Contains("m_InformationText \"Your profile has been saved.\"", Do("click UIProfilKaydetButton", "wait 1"));
        // JValue holds the three chosen indices as longs, and the stored date is "1985/7/14",
        // without zero padding.
        Assert.Equal(new object[] { 1L, 2L, 3L, "1985/7/14" }, new[] { "Gender", "Education", "Work", "BirthDateString" }.Select(k => ((JValue)Me[k]).Value));
    }

    [Fact]
    public void SettingsSwitchesChangeThePlayerAndAreSavedWhenThePageHides()
    {
        SignUp();
        Games();
        var audio = UnityEngine.Object.FindObjectOfType<UIButtonAudio>().GetComponent<AudioSource>();
        Do("click MoreTab");
        // Opening the More tab made the button sound play.
        Assert.True(audio.isPlaying);
        string more = Do("select SoundSwitch 0", "select NotificationSwitch 0");
        Assert.Equal(new[] { "<switch_off>", "<switch_off>" }, Regex.Matches(more, "m_ItemImage (<switch_\\w+>)").Select(m => m.Groups[1].Value));
        Assert.False(Firebase.Current_Player.isGameSoundsEnabled);
        Assert.False(Firebase.Current_Player.isNotificationsEnabled);
        // Changing a switch does not write the database yet: the key is still absent.
        Assert.Null(Me["isGameSoundsEnabled"]);

        // Stopping the sound first means a sound after the next click could only come from that
        // click; with sounds off, none plays.
        audio.Stop();
        Do("click GamesTab");
        Assert.False(audio.isPlaying);
        // Leaving the page saves both switches.
        Assert.False((bool)Me["isGameSoundsEnabled"]);
        Assert.False((bool)Me["isNotificationsEnabled"]);
    }

    [Fact]
    public void ShareRateAndPrivacyUseTheStaticValuesAndTheAppIdentifier()
    {
        SignUp();
        Games();
        Do("click MoreTab", "click UIShareAppButton", "click UIRateAppButton", "click UIPrivacyAndTermsButton");
        var values = Db["Static_Values"];
        // Logged reads the lines the game wrote to stderr; sharing writes one line with the stored
        // ShareLink.
        Assert.Equal(new[] { (string)values["ShareLink"] }, Logged("ShareText "));
        // Rating opens the store page for this app's identifier, then privacy opens PrivacyLink,
        // in that order.
        Assert.Equal(new[] { "market://details?id=" + Application.identifier, (string)values["PrivacyLink"] }, Logged("OpenURL "));
    }

    [Fact]
    public void StatsTabsShowWhatTheStoredHistoriesGiveOncePremium()
    {
        SignUp();
        Games();
        Do("click Balance", "click UIStartTheGameButton", "click UISkipTutorialButton", "wait 62", "click UIGameStatsContinueButton",
            "click UIStatisticsContinueButton", "click UIAfterGamePurchasePageCloseButton");
        int best = (int)Db["Game_Histories"][Uid]["BALANCE"]["Best_Score"];
        Assert.True(best > 0);
        string locked = Do("click StatsTab", "wait 4");
        // Before premium, every category and amount shows "--" instead of a score.
        Assert.Contains("Name \"Logic\"\nAmount \"--\"", locked);
        Assert.All(Texts(locked, "m_AmountText"), t => Assert.Equal("--", t));

        // The plan is bought from the games page's premium button.
        BuyPremium("click GamesTab", "click UIGetPremiumButton");
        Assert.True(Firebase.IsPremiumUser);
        string score = Do("click StatsTab", "wait 4");
        Assert.Contains("Name \"Logic\"\nAmount \"" + best + "\"", score);
        // Once premium, a category with no game played shows 0.
        Assert.Contains("Name \"Memory\"\nAmount \"0\"", score);
        string games = Do("click StatsGamesTab", "wait 4");
        // Finds the m_ItemName line for the game, then the first later m_GlobalRankText line at
        // the same position (\1); for example, @0,-200 "Balance" pairs with m_GlobalRankText
        // @0,-200 "1".
        string Rank(string game) => Regex.Match(games, "m_ItemName (@\\S+) \"" + game + "\"[\\s\\S]*?m_GlobalRankText \\1 \"([^\"]*)\"").Groups[2].Value;
        Assert.Equal("1", Rank("Balance"));
        // A game never played has no rank.
        Assert.Equal("--", Rank("Order"));
        string progress = Do("click StatsProgressTab", "wait 4");
        // The progress tab's peak equals the stored best score.
        Assert.Contains("m_PeakText \"" + best + "\"", progress);
    }
}
