// The login scene's main menu: games, game start, workouts, stats, more, profile, weekly competition, bottom tab bar.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly GameCategories[] Categories = { GameCategories.MemoryGame, GameCategories.ArithmeticGame, GameCategories.LogicGame, GameCategories.VisualGame };

    static void MainMenu(Component canvas)
    {
        var menu = B.Obj<UIMainMenuController>(canvas, "MainMenu", false);

        var games = B.Page<UIGamesController>(menu, false, "GamesPage");
        var free = B.Go("FreeGames", games).transform;
        B.Set(games, ("m_FreeGamesPart", free), ("m_FreeGameItems", Enumerable.Range(0, 3).Select(i => B.Clickable<UIFreeGameItem>(B.Go("FreeGame" + i, free), "OnGameItemClicked"))));
        B.Btn<UICompetitionButton>(free);
        B.Set(games, "m_GetPremiumButtonPart", B.Btn<UIGetPremiumButton>(games).transform);
        var premium = B.Go("PremiumCompetition", games).transform;
        B.Btn<UICompetitionButton>(premium);
        B.Set(games, "m_PremiumCompetitionRect", premium);
        B.Btn<UIContinueTrainingButton>(games);
        B.Set(games, "m_ContinueBrainAnimation", Brain<UIContinueBrainAnimation>(games));
        var gameItem = B.Prefab("GameItem");
        var ui = B.Clickable<UIGameItem>(gameItem, "OnGameItemClicked");
        var lockImage = B.Obj<Image>(gameItem.transform, "Lock");
        B.Set(ui, ("m_ItemButton", gameItem.GetComponent<Button>()), ("m_LockImage", lockImage), ("m_LockAreaText", B.Label(lockImage, "LockText", "")));
        B.Set(games, "m_GamesRects", Categories.Select(c =>
        {
            var area = B.Obj<UIGameTypeAreaItem>(games, c + "Games");
            B.Set(area, ("m_ItemCategory", c), ("m_GameItemPrefab", gameItem));
            return area.transform;
        }).ToList());

        var start = B.Page<UIStartGameController>(menu, false, "StartGamePage");
        B.Btn<UIStartTheGameButton>(start);
        B.Btn<UIGameStartHomeButton>(start);

        var workout = B.Page<UIWorkOutController>(menu, false, "WorkoutPage");
        B.Btn<UIPlayWorkoutButton>(B.Obj<UIWorkoutHeaderItem>(workout, "WorkoutHeader"));
        foreach (WorkoutTypes w in Enum.GetValues(typeof(WorkoutTypes)))
            if (w != WorkoutTypes.Non)
            {
                var go = Item<UIWorkoutItemButton, UIWorkoutItem>(workout, w + "Workout", null, w, "m_ItemType", "m_ItemType");
                if (w == WorkoutTypes.Daily) B.Set(workout, "m_DailyWorkoutItem", go);
            }
        B.Set(workout, "m_WorkoutLoadingArea", B.Page<UIWorkoutLoadingArea>(workout, false, "WorkoutLoading"));

        Stats(menu);

        var more = B.Page<UIMoreController>(menu, false, "MorePage");
        B.Set(more, ("m_GetPremiumHolder", B.Btn<UIGetPremiumButton>(more).GetComponent<Button>()),
            ("m_GameSound", Switch(more, "SoundSwitch")), ("m_Notification", Switch(more, "NotificationSwitch")));
        foreach (Type t in new[] { typeof(UIProfileButton), typeof(UIShareAppButton), typeof(UIRateAppButton), typeof(UIPrivacyAndTermsButton),
                     typeof(UIMoreAppsButton), typeof(UIIAPRestoreButton), typeof(UISignOutButton) })
            B.Add(B.Add<Button>(B.Go(t.Name, more)).gameObject, t);

        var profile = B.Page<UIUserProfileController>(menu, false, "ProfilePage");
        B.Set(profile, ("m_GenderDropdown", Dropdown<UIGenderDropdownItem>(profile, "Gender")), ("m_EducationDropdown", Dropdown<UIEducationDropdownItem>(profile, "Education")),
            ("m_WorkDropdown", Dropdown<UIWorkDropdownItem>(profile, "Work")), ("m_BirthdatePicker", B.Btn<UIBirtdatePickerButton>(profile)));
        B.Btn<UIProfilKaydetButton>(profile);
        B.Btn<UIProfileCloseButton>(profile);

        var bar = B.Page<UIBottomTabBarController>(menu, false, "BottomTabBar");
        B.Set(bar, "m_BottomBarItems", Enum.GetValues(typeof(UIBottomTabBarController.BottomBottomTypes)).Cast<UIBottomTabBarController.BottomBottomTypes>()
            .Select(t => Item<UIBottomBarItemButton, UIBottomBarItem>(bar, t + "Tab", t.ToString(), t, "itemType", "m_ItemType").GetComponent<UIBottomBarItem>()).ToList());

        var competitor = B.Prefab("CompetitorItem");
        B.Add<UICompetitorsItem>(competitor);
        UIStartWeeklyCompetitionController Weekly(string name, bool latest)
        {
            var w = B.Page<UIStartWeeklyCompetitionController>(menu, false, name);
            B.Set(w, ("m_ComptitorItemPrefab", competitor), ("m_IsShowingLatestScore", latest), ("m_OwnPlayerItem", B.Obj<UICompetitorsItem>(w, "OwnPlayer")));
            B.Obj<WeeklyCompetitionRemaininTimeObserver>(w, "RemainingTime");
            return w;
        }
        var weekly = Weekly("WeeklyCompetitionPage", false);
        var result = Weekly("WeeklyCompetitionResultPage", true);
        B.Btn<UIStartChallengeButton>(weekly);
        B.Btn<UIGameStartHomeButton>(result);
        B.Set(menu, ("m_WeeklyCompetition", weekly), ("m_WeeklyCompetitionAfterGameEnds", result));
    }

    static UISwitchButtonItem Switch(Component parent, string name)
    {
        var s = B.Btn<UISwitchButtonItem>(parent, name);
        B.Set(s, "m_StateSprites", new[] { B.Spr("switch_off"), B.Spr("switch_on") });
        return s;
    }

    static Dropdown Dropdown<T>(Component parent, string name) where T : Component => B.Add<T>(B.Go(name, parent)).GetComponent<Dropdown>();

    static void Stats(Component menu)
    {
        var stats = B.Page<UIMainMenuStatsController>(menu, false, "StatsPage");
        var score = B.Page<UIMainMenuStatsScoreController>(stats, false, "ScoreStats");
        B.Set(score, "m_BrainAnimation", Brain<UIBrainAnimationController>(score));
        B.Page<UIMainMenuStatsCompareController>(stats, false, "CompareStats");
        var games = B.Page<UIMainMenuStatsGamesController>(stats, false, "GamesStats");
        var gameStat = B.Prefab("GameStatsItem");
        B.Add<UIGameStatsGameItem>(gameStat);
        B.Set(games, "m_GameTypes", Categories.Select(c =>
        {
            var t = B.Obj<UIMainMenuStatsGamesGameTypeItem>(games, c + "Stats");
            B.Set(t, ("m_GameCategory", c), ("m_GameStateItemPrefab", gameStat));
            return t;
        }).ToList());
        var progress = B.Page<UIMainMenuStatsProgressController>(stats, false, "ProgressStats");
        var line = B.Prefab("ProgressLineItem");
        B.Add<UIProgressLineItem>(line);
        B.Set(progress, ("ScoreScroll", B.Go("ScoreScroll", progress)), ("RankScroll", B.Go("RankScroll", progress, false)));
        T Line<T>(string scroll, string name) where T : Component
        {
            var item = B.Obj<T>(progress.transform.Find(scroll), name);
            B.Set(item, "m_ProgressItemPrefab", line);
            return item;
        }
        B.Set(progress, ("m_ScoreItems", Categories.Select(c => Line<UIProgressScoreItem>("ScoreScroll", c + "Scores"))),
            ("m_RankItems", Categories.Select(c => Line<UIProgressRankItem>("RankScroll", c + "Ranks"))));
        B.Btn<UIProgressScoreButton>(progress);
        B.Btn<UIProgressRankButton>(progress);
        var bar = B.Page<UIStatsTopBarController>(stats, true, "StatsTopBar");
        foreach (var t in new[] { "Score", "Compare", "Games", "Progress" })
            Item<UIStatsTopBarItemButton, UIStatsTopBarItem>(bar, "Stats" + t + "Tab", t, Enum.Parse<UIMainMenuStatsController.StatsMenuTypes>(t.ToUpper()), "m_ItemType", "m_ItemType");
    }
}
