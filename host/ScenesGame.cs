// The login scene's game area: tutorial, HUD, pause, countdown, result pages, and the GameController with its data
// (level files of data/levels/), sprite lists and the prefabs of every game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void GameArea(Component canvas)
    {
        var area = B.Obj<UIGameAreaController>(canvas, "GameArea", false);
        var tutorial = B.Page<UITutorialPageController>(area, false, "TutorialPage");
        B.Btn<UISkipTutorialButton>(tutorial);
        var hand = B.Obj<TutorialHandController>(tutorial, "TutorialHand");
        B.Set(hand, "m_Hand", Shape("Hand", hand.transform, "tutorial_hand", false));
        var hud = B.Page<UIGamePlayMenuController>(area, false, "GameHUD");
        B.Set(hud, "m_PauseButton", B.Btn<PauseButton>(hud).gameObject);
        B.Obj<TimerController>(hud, "Timer");
        B.Obj<ScoreListener>(hud, "Score");
        B.Obj<UIStreakListener>(hud, "Streak");
        var pause = B.Page<UIPauseMenuController>(area, false, "PausePage");
        B.Btn<PauseButton>(pause, "ResumeButton");
        B.Btn<UIRestartGameButton>(pause);
        B.Btn<UIReplayGameButton>(pause);
        B.Btn<UIHowToPlayButton>(pause);
        B.Btn<UIQuitGameButton>(pause);
        var summary = B.Page<UICategoryPageController>(area, false, "LevelSummaryPage");
        B.Set(summary, "m_BrainAnimationController", Brain<UIBrainAnimationController>(summary));
        B.Btn<UIContinueButton>(summary);
        var results = B.Page<UIStatisticsPageController>(area, false, "StatisticsPage");
        B.Btn<UIStatisticsContinueButton>(results);
        B.Set(results, ("m_FacebookButton", B.Btn<UIShareStatisticOnFacebookButton>(results).gameObject), ("m_GetPremiumArea", B.Btn<UIGetPremiumButton>(results).gameObject));
        var gameStats = B.Page<UIGameStatsPageController>(area, false, "GameStatsPage");
        B.Btn<UIGameStatsContinueButton>(gameStats);
        B.Set(gameStats, "m_ScoreItems", Enumerable.Range(0, 5).Select(i => B.Obj<UIGameStatasScoreItem>(gameStats, "ScoreItem" + i)));
        var friends = B.Page<UIStatisticsFacebookFriendsController>(area, false, "FacebookFriendsPage");
        B.Btn<UIStatisticsFacebookFriendsContinueButton>(friends);
        var friend = B.Prefab("FriendItem");
        B.Add<UIFacebookStatisticsMemberItem>(friend);
        B.Set(friends, "m_FriendItemPrefab", friend);
        var purchase = B.Page<UIPurchasePageAfterGameController>(area, false, "PurchasePageAfterGame");
        PurchaseButtons(purchase, purchase);
        B.Btn<UIAfterGamePurchasePageContinueButton>(purchase);
        B.Btn<UIAfterGamePurchasePageCloseButton>(purchase);
        var countdown = B.Obj<UICountDownController>(area, "Countdown");
        var holder = B.Go("CountdownHolder", countdown).transform;
        B.Set(countdown, ("m_CountdownHolderRect", holder), ("m_CountdownText", B.Label(holder, "Count", "")));
        Game(area);
    }

    static void Game(Component area)
    {
        // Active from the scene's start (so its Start has read the level data before the first game), beside the canvas.
        var gc = B.Add<GameController>(B.Root("GameController"));
        B.Add<CrossInput>(gc.gameObject);
        B.Obj<FloatingTextController>(area, "FloatingText");
        var indicator = B.Obj<CorrectWrongIndicatorController>(area, "AnswerIndicator");
        B.Set(indicator, ("m_CorrectIndicator", Shape("Correct", indicator.transform, "correct", false)), ("m_WrongIndicator", Shape("Wrong", indicator.transform, "wrong", false)));
        Numpad(area);

        TextAsset[] Levels(string kind) => Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", "levels"), kind + "_*.txt")
            .OrderBy(f => f, StringComparer.Ordinal).Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        B.Set(gc, ("balance_datas", Levels("balance")), ("cube_datas", Levels("cube")),
            ("prev_puzzle", null), ("cur_puzzle", null), ("tutorial_text_holder", null),
            ("balance_item_sprites", B.Sprs("balance_item_sprites", 12)), ("framed_item_sprites", B.Sprs("framed_item_sprites", 12)),
            ("card_sprites", B.Sprs("card_sprites", 8)), ("path_game_leaves", B.Sprs("path_game_leaves", 3)),
            ("color_palette", new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(1, 0.5f, 0), new Color(0.5f, 0, 1) }));

        // Prefabs of the games GameController builds itself.
        var order = B.Prefab("OrderObject");
        B.Add<SpriteRenderer>(order).sprite = B.Spr("balloon");
        var orderCtl = B.Add<OrderObjectController>(order);
        B.Set(orderCtl, "textMesh", B.Obj<TextMesh>(orderCtl, "Value"));
        var train = B.Prefab("Train");
        B.Add<SpriteRenderer>(train).sprite = B.Spr("train");
        B.Add<TrainController>(train);
        var memory = B.Prefab("MemoryCard");
        B.Add<SpriteRenderer>(memory).sprite = B.Spr("memory_card");
        B.Set(B.Add<MemoryCardController>(memory), "image_sprite_renderer", Shape("Image", memory.transform, null).GetComponent<SpriteRenderer>());
        var card = B.Prefab("Card");
        B.Add<SpriteRenderer>(card);
        B.Add<CardController>(card);
        var math = B.Prefab("MathButtons");
        var mathCtl = B.Add<MathGameButtonController>(math);
        string[] ops = { "plus", "minus", "mul", "div" };
        for (int i = 0; i < 4; i++) B.Set(mathCtl, ops[i] + "Button", Shape(ops[i], math.transform, "math_" + ops[i], true, new Vector3(-3 + 2 * i, -5)));
        GamePrefabs(gc);
        B.Set(gc, ("order_object_prefab", order), ("path_game_train_prefab", train), ("memory_card_object_prefab", memory), ("card_prefab", card), ("math_buttons_prefab", math));
    }

    // A plain shown object: a SpriteRenderer with a named placeholder sprite.
    static GameObject Shape(string name, Transform parent, string sprite, bool active = true, Vector3 position = default)
    {
        var go = B.Go(name, parent, active);
        go.transform.localPosition = position;
        var r = B.Add<SpriteRenderer>(go);
        if (sprite != null) r.sprite = B.Spr(sprite);
        return go;
    }

    // The number pad of the cubes game: ten digit keys, erase and enter, on its own canvas group.
    static void Numpad(Component area)
    {
        var pad = B.Obj<UINumpadController>(area, "Numpad");
        B.Add<CanvasGroup>(pad.gameObject);
        var keys = Enumerable.Range(0, 10).Select(n =>
        {
            var key = B.Clickable<UINumpadNumberItem>(B.Go("Key" + n, pad), "OnNumberItemClicked");
            B.Set(key, ("m_ItemValue", (NumpadNumbers)n), ("m_ItemText", B.Label(key, "Label", "")));
            return key.transform;
        }).ToList();
        B.Set(pad, ("m_RectTListOfNumbers", keys), ("m_EraseButton", B.Call(pad, "Erase", pad, "DeleteButton").gameObject),
            ("m_EnterButton", B.Call(pad, "Enter", pad, "EnterButton").gameObject));
    }
}
