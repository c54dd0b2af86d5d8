// The login scene's main menu: games, game start, workouts, stats, more, profile, weekly competition, bottom tab bar.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This single order is used for the game areas, the stats game types and both progress lists,
    /// so all of those lists match it.
    /// </summary>
    static readonly GameCategories[] Categories = { GameCategories.MemoryGame, GameCategories.ArithmeticGame, GameCategories.LogicGame, GameCategories.VisualGame };

    /// <summary>
    /// MainMenu builds a hidden menu under the canvas with its games, start, workout, stats, more
    /// and profile pages. It adds a bottom tab bar and two weekly competition pages, which are then
    /// handed to the menu.
    /// </summary>
    static void MainMenu(Component canvas)
    {
        var menu = Builder.Child<UIMainMenuController>(canvas, "MainMenu", false);

        var games = Builder.Page<UIGamesController>(menu, false, "GamesPage");
        var free = Builder.GameObject("FreeGames", games).transform;
        // The three free game items sit under FreeGames, each wired to OnGameItemClicked, and
        // their sequence is lazy until it is enumerated.
        Builder.Set(games, ("m_FreeGamesPart", free), ("m_FreeGameItems", Enumerable.Range(0, 3).Select(i => Builder.Clickable<UIFreeGameItem>(Builder.GameObject("FreeGame" + i, free), "OnGameItemClicked"))));
        Builder.Button<UICompetitionButton>(free);
        Builder.Set(games, "m_GetPremiumButtonPart", Builder.Button<UIGetPremiumButton>(games).transform);
        var premium = Builder.GameObject("PremiumCompetition", games).transform;
        // A second UICompetitionButton sits under PremiumCompetition, apart from the one among the
        // free games.
        Builder.Button<UICompetitionButton>(premium);
        Builder.Set(games, "m_PremiumCompetitionRect", premium);
        Builder.Button<UIContinueTrainingButton>(games);
        Builder.Set(games, "m_ContinueBrainAnimation", Brain<UIContinueBrainAnimation>(games));
        var gameItem = Builder.Prefab("GameItem");
        var ui = Builder.Clickable<UIGameItem>(gameItem, "OnGameItemClicked");
        var lockImage = Builder.Child<Image>(gameItem.transform, "Lock");
        // m_ItemButton is read back from the prefab with GetComponent<Button>. The lock text is an
        // empty label under the Lock image.
        Builder.Set(ui, ("m_ItemButton", gameItem.GetComponent<Button>()), ("m_LockImage", lockImage), ("m_LockAreaText", Builder.Label(lockImage, "LockText", "")));
        // Each category gets an area named after it (for example MemoryGameGames), holding its
        // category and the one shared GameItem prefab.
        Builder.Set(games, "m_GamesRects", Categories.Select(c =>
        {
            var area = Builder.Child<UIGameTypeAreaItem>(games, c + "Games");
            Builder.Set(area, ("m_ItemCategory", c), ("m_GameItemPrefab", gameItem));
            return area.transform;
        }).ToList());

        var start = Builder.Page<UIStartGameController>(menu, false, "StartGamePage");
        Builder.Button<UIStartTheGameButton>(start);
        Builder.Button<UIGameStartHomeButton>(start);

        var workout = Builder.Page<UIWorkOutController>(menu, false, "WorkoutPage");
        Builder.Button<UIPlayWorkoutButton>(Builder.Child<UIWorkoutHeaderItem>(workout, "WorkoutHeader"));
        // Every WorkoutTypes value except Non gets an item named, for example, DailyWorkout. The
        // Daily one is also kept as m_DailyWorkoutItem.
        foreach (WorkoutTypes w in Enum.GetValues(typeof(WorkoutTypes)))
            if (w != WorkoutTypes.Non)
            {
                var go = Item<UIWorkoutItemButton, UIWorkoutItem>(workout, w + "Workout", null, w, "m_ItemType", "m_ItemType");
                if (w == WorkoutTypes.Daily) Builder.Set(workout, "m_DailyWorkoutItem", go);
            }
        // The loading area is a page nested inside the workout page.
        Builder.Set(workout, "m_WorkoutLoadingArea", Builder.Page<UIWorkoutLoadingArea>(workout, false, "WorkoutLoading"));

        Stats(menu);

        var more = Builder.Page<UIMoreController>(menu, false, "MorePage");
        Builder.Set(more, ("m_GetPremiumHolder", Builder.Button<UIGetPremiumButton>(more).GetComponent<Button>()),
            ("m_GameSound", Switch(more, "SoundSwitch")), ("m_Notification", Switch(more, "NotificationSwitch")));
        // Each of the seven types goes on its own object named after the type, with a Button added
        // before the type itself.
        foreach (Type t in new[] { typeof(UIProfileButton), typeof(UIShareAppButton), typeof(UIRateAppButton), typeof(UIPrivacyAndTermsButton),
                     typeof(UIMoreAppsButton), typeof(UIIAPRestoreButton), typeof(UISignOutButton) })
            Builder.Add(Builder.Add<Button>(Builder.GameObject(t.Name, more)).gameObject, t);

        var profile = Builder.Page<UIUserProfileController>(menu, false, "ProfilePage");
        // Each dropdown field gets whatever Dropdown component its item's object carries, and the
        // birthdate picker gets the button itself.
        Builder.Set(profile, ("m_GenderDropdown", Dropdown<UIGenderDropdownItem>(profile, "Gender")), ("m_EducationDropdown", Dropdown<UIEducationDropdownItem>(profile, "Education")),
            ("m_WorkDropdown", Dropdown<UIWorkDropdownItem>(profile, "Work")), ("m_BirthdatePicker", Builder.Button<UIBirtdatePickerButton>(profile)));
        Builder.Button<UIProfilKaydetButton>(profile);
        Builder.Button<UIProfileCloseButton>(profile);

        var bar = Builder.Page<UIBottomTabBarController>(menu, false, "BottomTabBar");
        // There is one tab per BottomBottomTypes value, named, for example, value + "Tab" and
        // labelled with the value. The bar keeps their UIBottomBarItem components in enum order.
        Builder.Set(bar, "m_BottomBarItems", Enum.GetValues(typeof(UIBottomTabBarController.BottomBottomTypes)).Cast<UIBottomTabBarController.BottomBottomTypes>()
            .Select(t => Item<UIBottomBarItemButton, UIBottomBarItem>(bar, t + "Tab", t.ToString(), t, "itemType", "m_ItemType").GetComponent<UIBottomBarItem>()).ToList());

        var competitor = Builder.Prefab("CompetitorItem");
        Builder.Add<UICompetitorsItem>(competitor);
        // Weekly makes a competition page with the shared competitor prefab, an OwnPlayer item, a
        // remaining-time observer and the given latest-score flag.
        UIStartWeeklyCompetitionController Weekly(string name, bool latest)
        {
            var w = Builder.Page<UIStartWeeklyCompetitionController>(menu, false, name);
            Builder.Set(w, ("m_ComptitorItemPrefab", competitor), ("m_IsShowingLatestScore", latest), ("m_OwnPlayerItem", Builder.Child<UICompetitorsItem>(w, "OwnPlayer")));
            Builder.Child<WeeklyCompetitionRemaininTimeObserver>(w, "RemainingTime");
            return w;
        }
        // The two pages differ in the flag and in their buttons: only the first gets the
        // start-challenge button, and only the result page gets the home button.
        var weekly = Weekly("WeeklyCompetitionPage", false);
        var result = Weekly("WeeklyCompetitionResultPage", true);
        Builder.Button<UIStartChallengeButton>(weekly);
        Builder.Button<UIGameStartHomeButton>(result);
        Builder.Set(menu, ("m_WeeklyCompetition", weekly), ("m_WeeklyCompetitionAfterGameEnds", result));
    }

    static UISwitchButtonItem Switch(Component parent, string name)
    {
        var s = Builder.Button<UISwitchButtonItem>(parent, name);
        // Index 0 holds the off sprite and index 1 the on sprite.
        Builder.Set(s, "m_StateSprites", new[] { Builder.Sprite("switch_off"), Builder.Sprite("switch_on") });
        return s;
    }

    /// <summary>
    /// Dropdown adds T on a new object and returns that object's Dropdown component.
    /// </summary>
    static Dropdown Dropdown<T>(Component parent, string name) where T : Component => Builder.Add<T>(Builder.GameObject(name, parent)).GetComponent<Dropdown>();

    /// <summary>
    /// Stats builds the stats page with its score, compare, games and progress sub-pages, and the
    /// top bar whose tabs switch between them.
    /// </summary>
    static void Stats(Component menu)
    {
        var stats = Builder.Page<UIMainMenuStatsController>(menu, false, "StatsPage");
        var score = Builder.Page<UIMainMenuStatsScoreController>(stats, false, "ScoreStats");
        Builder.Set(score, "m_BrainAnimation", Brain<UIBrainAnimationController>(score));
        Builder.Page<UIMainMenuStatsCompareController>(stats, false, "CompareStats");
        var games = Builder.Page<UIMainMenuStatsGamesController>(stats, false, "GamesStats");
        var gameStat = Builder.Prefab("GameStatsItem");
        Builder.Add<UIGameStatsGameItem>(gameStat);
        Builder.Set(games, "m_GameTypes", Categories.Select(c =>
        {
            var t = Builder.Child<UIMainMenuStatsGamesGameTypeItem>(games, c + "Stats");
            Builder.Set(t, ("m_GameCategory", c), ("m_GameStateItemPrefab", gameStat));
            return t;
        }).ToList());
        var progress = Builder.Page<UIMainMenuStatsProgressController>(stats, false, "ProgressStats");
        var line = Builder.Prefab("ProgressLineItem");
        Builder.Add<UIProgressLineItem>(line);
        // The rank scroll is created inactive, while the score scroll starts shown.
        Builder.Set(progress, ("ScoreScroll", Builder.GameObject("ScoreScroll", progress)), ("RankScroll", Builder.GameObject("RankScroll", progress, false)));
        T Line<T>(string scroll, string name) where T : Component
        {
            // Find(scroll) relies on the scroll objects made above, so Line may run only after
            // them.
            var item = Builder.Child<T>(progress.transform.Find(scroll), name);
            Builder.Set(item, "m_ProgressItemPrefab", line);
            return item;
        }
        Builder.Set(progress, ("m_ScoreItems", Categories.Select(c => Line<UIProgressScoreItem>("ScoreScroll", c + "Scores"))),
            ("m_RankItems", Categories.Select(c => Line<UIProgressRankItem>("RankScroll", c + "Ranks"))));
        Builder.Button<UIProgressScoreButton>(progress);
        Builder.Button<UIProgressRankButton>(progress);
        var bar = Builder.Page<UIStatsTopBarController>(stats, true, "StatsTopBar");
        // Each tab (for example StatsScoreTab) is matched to the StatsMenuTypes member spelled as
        // the upper-cased name. Enum.Parse throws if no member has that name.
        foreach (var t in new[] { "Score", "Compare", "Games", "Progress" })
            Item<UIStatsTopBarItemButton, UIStatsTopBarItem>(bar, "Stats" + t + "Tab", t, Enum.Parse<UIMainMenuStatsController.StatsMenuTypes>(t.ToUpper()), "m_ItemType", "m_ItemType");
    }
}
