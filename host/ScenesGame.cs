// The login scene's game area: tutorial, HUD, pause, countdown, result pages, and the GameController with its data
// (level files of data/levels/), sprite lists and the prefabs of every game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// GameArea hangs the whole in-game UI off one "GameArea" child of the canvas. It builds the
    /// tutorial, HUD, pause, summary, results, stats, friends and purchase pages, and then the
    /// countdown. It ends with Game, so the GameController and the in-play objects come after every
    /// page.
    /// </summary>
    static void GameArea(Component canvas)
    {
        var area = Builder.Child<UIGameAreaController>(canvas, "GameArea", false);
        var tutorial = Builder.Page<UITutorialPageController>(area, false, "TutorialPage");
        Builder.Button<UISkipTutorialButton>(tutorial);
        var hand = Builder.Child<TutorialHandController>(tutorial, "TutorialHand");
        // The hand's sprite object is built with active set to false, so it starts hidden under
        // the tutorial page, and the hand controller receives it as m_Hand.
        Builder.Set(hand, "m_Hand", Shape("Hand", hand.transform, "tutorial_hand", false));
        var hud = Builder.Page<UIGamePlayMenuController>(area, false, "GameHUD");
        // The HUD gets the pause button's GameObject, not the PauseButton component, as
        // m_PauseButton.
        Builder.Set(hud, "m_PauseButton", Builder.Button<PauseButton>(hud).gameObject);
        Builder.Child<TimerController>(hud, "Timer");
        Builder.Child<ScoreListener>(hud, "Score");
        Builder.Child<UIStreakListener>(hud, "Streak");
        var pause = Builder.Page<UIPauseMenuController>(area, false, "PausePage");
        // The resume key reuses the PauseButton type under the name ResumeButton, so the same
        // component type sits on both the HUD and the pause page.
        Builder.Button<PauseButton>(pause, "ResumeButton");
        Builder.Button<UIRestartGameButton>(pause);
        Builder.Button<UIReplayGameButton>(pause);
        Builder.Button<UIHowToPlayButton>(pause);
        Builder.Button<UIQuitGameButton>(pause);
        var summary = Builder.Page<UICategoryPageController>(area, false, "LevelSummaryPage");
        Builder.Set(summary, "m_BrainAnimationController", Brain<UIBrainAnimationController>(summary));
        Builder.Button<UIContinueButton>(summary);
        var results = Builder.Page<UIStatisticsPageController>(area, false, "StatisticsPage");
        Builder.Button<UIStatisticsContinueButton>(results);
        // Both buttons are created inside the Set call itself, and their GameObjects become
        // m_FacebookButton and m_GetPremiumArea.
        Builder.Set(results, ("m_FacebookButton", Builder.Button<UIShareStatisticOnFacebookButton>(results).gameObject), ("m_GetPremiumArea", Builder.Button<UIGetPremiumButton>(results).gameObject));
        var gameStats = Builder.Page<UIGameStatsPageController>(area, false, "GameStatsPage");
        Builder.Button<UIGameStatsContinueButton>(gameStats);
        // Range(0, 5) gives ScoreItem0 to ScoreItem4. The Select is lazy, so these children are
        // created only when the sequence is enumerated.
        Builder.Set(gameStats, "m_ScoreItems", Enumerable.Range(0, 5).Select(i => Builder.Child<UIGameStatasScoreItem>(gameStats, "ScoreItem" + i)));
        var friends = Builder.Page<UIStatisticsFacebookFriendsController>(area, false, "FacebookFriendsPage");
        Builder.Button<UIStatisticsFacebookFriendsContinueButton>(friends);
        // The friend row is a separate prefab rather than a child of the page, so the page holds
        // it only as m_FriendItemPrefab.
        var friend = Builder.Prefab("FriendItem");
        Builder.Add<UIFacebookStatisticsMemberItem>(friend);
        Builder.Set(friends, "m_FriendItemPrefab", friend);
        var purchase = Builder.Page<UIPurchasePageAfterGameController>(area, false, "PurchasePageAfterGame");
        PurchaseButtons(purchase, purchase);
        Builder.Button<UIAfterGamePurchasePageContinueButton>(purchase);
        Builder.Button<UIAfterGamePurchasePageCloseButton>(purchase);
        var countdown = Builder.Child<UICountDownController>(area, "Countdown");
        // The holder is a bare object under the countdown. Its transform and an empty label named
        // Count under it become m_CountdownHolderRect and m_CountdownText.
        var holder = Builder.GameObject("CountdownHolder", countdown).transform;
        Builder.Set(countdown, ("m_CountdownHolderRect", holder), ("m_CountdownText", Builder.Label(holder, "Count", "")));
        Game(area);
    }

    /// <summary>
    /// Game adds the GameController with its input and feeds it level data, sprite lists and a
    /// palette. It then builds the prefabs GameController instantiates: the ones here plus those
    /// made by GamePrefabs. It also puts the floating text, answer indicator and numpad under the
    /// game area.
    /// </summary>
    static void Game(Component area)
    {
        // Active from the scene's start (so its Start has read the level data before the first game), beside the canvas.
        var gc = Builder.Add<GameController>(Builder.Root("GameController"));
        // CrossInput shares the GameController's object rather than getting its own.
        Builder.Add<CrossInput>(gc.gameObject);
        Builder.Child<FloatingTextController>(area, "FloatingText");
        var indicator = Builder.Child<CorrectWrongIndicatorController>(area, "AnswerIndicator");
        // Both indicator sprites are built inactive under the indicator, one as m_CorrectIndicator
        // and one as m_WrongIndicator.
        Builder.Set(indicator, ("m_CorrectIndicator", Shape("Correct", indicator.transform, "correct", false)), ("m_WrongIndicator", Shape("Wrong", indicator.transform, "wrong", false)));
        Numpad(area);

        // Levels reads every data/levels/kind_*.txt beside the executable and sorts the paths
        // ordinally, so the order does not depend on culture. For example, balance_10.txt comes
        // before balance_2.txt because '1' < '2'. Each file becomes a TextAsset named after the
        // file without its extension. A missing folder makes Directory.GetFiles throw, and no
        // matches gives an empty array.
        TextAsset[] Levels(string kind) => Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", "levels"), kind + "_*.txt")
            .OrderBy(f => f, StringComparer.Ordinal).Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        // The three puzzle and tutorial fields are set to null explicitly. The sprite lists get
        // 12, 12, 8 and 3 sprites, and the palette has six colours, the last two mixed from RGB
        // parts.
        Builder.Set(gc, ("balance_datas", Levels("balance")), ("cube_datas", Levels("cube")),
            ("prev_puzzle", null), ("cur_puzzle", null), ("tutorial_text_holder", null),
            ("balance_item_sprites", Builder.Sprites("balance_item_sprites", 12)), ("framed_item_sprites", Builder.Sprites("framed_item_sprites", 12)),
            ("card_sprites", Builder.Sprites("card_sprites", 8)), ("path_game_leaves", Builder.Sprites("path_game_leaves", 3)),
            ("color_palette", new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(1, 0.5f, 0), new Color(0.5f, 0, 1) }));

        // Prefabs of the games GameController builds itself.
        var order = Builder.Prefab("OrderObject");
        // The order object shows the balloon sprite, and its controller gets a TextMesh child
        // named Value as textMesh.
        Builder.Add<SpriteRenderer>(order).sprite = Builder.Sprite("balloon");
        var orderCtl = Builder.Add<OrderObjectController>(order);
        Builder.Set(orderCtl, "textMesh", Builder.Child<TextMesh>(orderCtl, "Value"));
        var train = Builder.Prefab("Train");
        Builder.Add<SpriteRenderer>(train).sprite = Builder.Sprite("train");
        Builder.Add<TrainController>(train);
        var memory = Builder.Prefab("MemoryCard");
        Builder.Add<SpriteRenderer>(memory).sprite = Builder.Sprite("memory_card");
        // The card's own renderer shows memory_card, while the child Image renderer is left
        // without a sprite and goes to image_sprite_renderer.
        Builder.Set(Builder.Add<MemoryCardController>(memory), "image_sprite_renderer", Shape("Image", memory.transform, null).GetComponent<SpriteRenderer>());
        var card = Builder.Prefab("Card");
        Builder.Add<SpriteRenderer>(card);
        Builder.Add<CardController>(card);
        var math = Builder.Prefab("MathButtons");
        var mathCtl = Builder.Add<MathGameButtonController>(math);
        string[] ops = { "plus", "minus", "mul", "div" };
        // The four keys land in plusButton, minusButton, mulButton and divButton, active and
        // placed at x = -3 + 2i, so at -3, -1, 1 and 3 on y = -5.
        for (int i = 0; i < 4; i++) Builder.Set(mathCtl, ops[i] + "Button", Shape(ops[i], math.transform, "math_" + ops[i], true, new Vector3(-3 + 2 * i, -5)));
        // GamePrefabs assigns its own prefabs to gc through GamePrefab. Only the five prefabs
        // built here are handed over in the final Set.
        GamePrefabs(gc);
        Builder.Set(gc, ("order_object_prefab", order), ("path_game_train_prefab", train), ("memory_card_object_prefab", memory), ("card_prefab", card), ("math_buttons_prefab", math));
    }

    // A plain shown object: a SpriteRenderer with a named placeholder sprite.
    static GameObject Shape(string name, Transform parent, string sprite, bool active = true, Vector3 position = default)
    {
        // With the default position the object sits at its parent's origin. A null sprite leaves
        // the renderer empty, as with the Image and Shell children.
        var go = Builder.GameObject(name, parent, active);
        go.transform.localPosition = position;
        var r = Builder.Add<SpriteRenderer>(go);
        if (sprite != null) r.sprite = Builder.Sprite(sprite);
        return go;
    }

    // The number pad of the cubes game: ten digit keys, erase and enter, on its own canvas group.
    static void Numpad(Component area)
    {
        var pad = Builder.Child<UINumpadController>(area, "Numpad");
        // The CanvasGroup sits on the pad object itself.
        Builder.Add<CanvasGroup>(pad.gameObject);
        var keys = Enumerable.Range(0, 10).Select(n =>
        {
            // Each key is wired to OnNumberItemClicked, and n is cast to NumpadNumbers, so key n
            // carries the enum value with number n (0 to 9).
            var key = Builder.Clickable<UINumpadNumberItem>(Builder.GameObject("Key" + n, pad), "OnNumberItemClicked");
            Builder.Set(key, ("m_ItemValue", (NumpadNumbers)n), ("m_ItemText", Builder.Label(key, "Label", "")));
            // ToList makes all ten keys now, and the pad receives their transforms in key order as
            // m_RectTListOfNumbers.
            return key.transform;
        }).ToList();
        // The erase and enter buttons are built by Builder.Call on the pad with the names
        // DeleteButton and EnterButton, and their GameObjects are stored.
        Builder.Set(pad, ("m_RectTListOfNumbers", keys), ("m_EraseButton", Builder.Call(pad, "Erase", pad, "DeleteButton").gameObject),
            ("m_EnterButton", Builder.Call(pad, "Enter", pad, "EnterButton").gameObject));
    }
}
