// The mini-games' prefabs that GameController instantiates: each game's controller on its root, with the objects it
// walks (option objects, cells, cards: sprite, box collider, component), placed roughly as the game lays them out.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// GamePrefab names the prefab after T's type name and gives gc the prefab's GameObject under
    /// field, not the component. It then adds T to the root and returns it, so callers can fill in
    /// T's own fields.
    /// </summary>
    static T GamePrefab<T>(GameController gc, string field) where T : Component
    {
        var go = Builder.Prefab(typeof(T).Name);
        Builder.Set(gc, field, go);
        return Builder.Add<T>(go);
    }

    // n tappable children of parent: a box collider (and a sprite if the game reads the object's own) and T.
    static List<T> Kids<T>(Transform parent, string name, int n, Func<int, Vector3> at, bool sprite = false, float size = 1.6f, Type also = null, bool tappable = true) where T : Component
    {
        // ToList makes every child at once. Children are named name + i (Option0, Option1, …), and
        // the sprite, if asked for, is the one named name for all of them, not per index.
        return Enumerable.Range(0, n).Select(i =>
        {
            var go = Builder.GameObject(name + i, parent);
            go.transform.localPosition = at(i);
            if (sprite) Builder.Add<SpriteRenderer>(go).sprite = Builder.Sprite(name);
            // The collider is a size × size square, 1.6 by default. With tappable false there is
            // no collider and size has no effect.
            if (tappable) Builder.Add<BoxCollider2D>(go).size = new Vector2(size, size);
            if (also != null) Builder.Add(go, also);
            return Builder.Add<T>(go);
        }).ToList();
    }

    /// <summary>
    /// Spot makes a bare transform at local (x, y). The controllers receive these as reference
    /// points for where things start and end.
    /// </summary>
    static Transform Spot(Component parent, string name, float x, float y)
    {
        var t = Builder.GameObject(name, parent).transform;
        t.localPosition = new Vector3(x, y);
        return t;
    }

    // A card's back and front as placeholder art, so that the screen shows the card whichever side is up.
    static T Faces<T>(T card) where T : Component
    {
        Builder.Set(card, ("cardBack", Shape("cardBack", card.transform, "card_back").GetComponent<SpriteRenderer>()), ("cardFront", Shape("cardFront", card.transform, "card_front").GetComponent<SpriteRenderer>()));
        // Faces returns the same card so that it fits straight into Select(Faces).
        return card;
    }

    /// <summary>
    /// Grid centres the columns on x = 0 and steps rows downward from top, using integer division
    /// for the row. For example, with i = 5, 4 columns, step 2.3 and top -2.7: the column is 1, so
    /// x = (1 - 1.5) × 2.3 = -1.15; the row is 1, so y = -2.7 - 2.3 = -5.0.
    /// </summary>
    static Vector3 Grid(int i, int columns, float step, float top) => new Vector3((i % columns - (columns - 1) / 2f) * step, top - i / columns * step);

    static void GamePrefabs(GameController gc)
    {
        // Three cups: the cup's art stands on its base point (the game takes a tap 1 unit above it), so its placeholder's pivot is at the bottom.
        Builder.Set(gc, "three_cup_sprite", new Sprite { name = "three_cup_sprite", rect = new Rect(0, 0, 100, 100), pivot = new Vector2(0.5f, 0) });

        var bigger = GamePrefab<ChooseBiggerController>(gc, "ChooseBiggerControllerPrefab");
        string[] sides = { "optionA", "optionEqual", "optionB" };
        for (int i = 0; i < 3; i++)
        {
            // There is one option per side at y = 2.54 - 3.84i, so at 2.54, -1.30 and -5.14. Each
            // has its own sprite and a 3 × 3 collider, and [0] takes the single child Kids
            // returns.
            var o = Kids<ChooseBiggerOption>(bigger.transform, sides[i], 1, _ => new Vector3(0, 2.54f - 3.84f * i), true, 3)[0];
            Builder.Set(o, "myText", Builder.Child<TextMesh>(o, "Value"));
            // Each option is stored under its own side name, so the three fields optionA,
            // optionEqual and optionB point at the three options.
            Builder.Set(bigger, sides[i], o);
        }

        var egg = GamePrefab<EggController>(gc, "EggControllerControllerPrefab");
        Builder.Set(egg, ("eggsRoot", Builder.GameObject("Eggs", egg).transform), ("spreadOrigin", Spot(egg, "SpreadOrigin", 0, 3)));
        // Find("Eggs") relies on the Eggs object made in the line above. The eight eggs form two
        // rows of four at x = ±1.15 and ±3.45, on y = -2.7 and -5.0.
        foreach (var e in Kids<Egg>(egg.transform.Find("Eggs"), "Egg", 8, i => Grid(i, 4, 2.3f, -2.7f), true))
            Builder.Set(e, "chafContainer", Shape("Shell", e.transform, null).GetComponent<SpriteRenderer>());

        var multiple = GamePrefab<MultipleCalculationController>(gc, "MultipleCalculationControllerPrefab");
        Builder.Set(multiple, ("optionsRoot", Builder.GameObject("Options", multiple).transform), ("obj6StartRef", Spot(multiple, "Obj6Start", -3, 0)), ("obj6EndRef", Spot(multiple, "Obj6End", 3, -6)),
            ("obj8StartRef", Spot(multiple, "Obj8Start", -3.5f, 0)), ("obj8EndRef", Spot(multiple, "Obj8End", 3.5f, -7)),
            ("possibleColors", new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(0, 1, 1), new Color(1, 0, 1), new Color(1, 0.5f, 0), new Color(0.5f, 0, 1) }));
        // The eight options form two columns at x = ±1.25 and rows at y 0, -2.5, -5 and -7.5. Each
        // option gets a Value TextMesh as myText.
        foreach (var o in Kids<MultipleCalcOption>(multiple.transform.Find("Options"), "Option", 8, i => Grid(i, 2, 2.5f, 0), true))
            Builder.Set(o, "myText", Builder.Child<TextMesh>(o, "Value"));

        var puzzle = GamePrefab<PuzzleController>(gc, "PuzzleControllerPrefab");
        // The drag-and-drop component shares the controller's root object.
        Builder.Add<DragAndDropInteraction>(puzzle.gameObject);
        Builder.Set(puzzle, ("optionsRoot", Builder.GameObject("Options", puzzle).transform), ("questionPartsRoot", Builder.GameObject("QuestionParts", puzzle).transform),
            ("startPtRef", Spot(puzzle, "StartPt", -3, 4)), ("shiftAmountRef", Spot(puzzle, "ShiftAmount", -2, 3)));
        // The options form two rows of four at x -3, -1, 1 and 3, on y = -6.75 and -8.75.
        Kids<PuzzleOption>(puzzle.transform.Find("Options"), "Option", 8, i => Grid(i, 4, 2, -6.75f));
        // Here T is SpriteRenderer and sprite is false, so each part gets exactly one renderer,
        // plus a collider and a SpriteMask. The parts step 1 unit from y = 3.
        foreach (var part in Kids<SpriteRenderer>(puzzle.transform.Find("QuestionParts"), "Part", 8, i => Grid(i, 4, 1, 3))) Builder.Add<SpriteMask>(part.gameObject);

        var bee = GamePrefab<BeeController>(gc, "BeeControllerPrefab");
        Builder.Set(bee, ("cellsRoot", Builder.GameObject("Cells", bee).transform), ("questionCellsRoot", Builder.GameObject("QuestionCells", bee).transform), ("possibleCellIcons", Builder.Sprites("possibleCellIcons", 8)));
        // Seven question cells line up at x = -3 … 3 on y = 5.
        Kids<BeeHexaCell>(bee.transform.Find("QuestionCells"), "QuestionCell", 7, i => new Vector3(-3 + i, 5));
        var rows = Enumerable.Range(0, 5).Select(r => Builder.GameObject("Row" + r, bee.transform.Find("Cells"))).ToList();
        // There are five rows of five cells. x = -1.6 + 0.82r, and y = -2.5 + 0.95i is raised by
        // half a step (0.475) on odd rows, for a staggered layout. For example, r = 1 and i = 0
        // gives (-0.78, -1.975). The cells have 1 × 1 colliders and no sprite.
        Builder.Set(bee, ("rows", rows), ("hexaCells", rows.SelectMany((row, r) => Kids<BeeHexaCell>(row.transform, "Cell", 5, i => new Vector3(-1.6f + 0.82f * r, -2.5f + 0.95f * i + 0.475f * (r % 2)), false, 1))));
        // The fields startPt3obj to startPt7obj sit at x = -0.55(n - 1), so from -1.1 for n = 3 to
        // -3.3 for n = 7, all on y = 4.5.
        for (int n = 3; n <= 7; n++) Builder.Set(bee, "startPt" + n + "obj", Spot(bee, "StartPt" + n, -0.55f * (n - 1), 4.5f));
        // The template is created inactive with a collider and a BeeHexaCell, and its GameObject
        // becomes cellToDuplicate.
        var template = Builder.GameObject("CellTemplate", bee, false);
        Builder.Add<BoxCollider2D>(template);
        Builder.Set(bee, "cellToDuplicate", Builder.Add<BeeHexaCell>(template).gameObject);

        var colors = GamePrefab<ColorMatchController>(gc, "ColorMatchControllerPrefab");
        // The yes button stands right at (2, -5) and the no button left at (-2, -5). Both have
        // their own sprite and a 2.5 collider, and each is stored as a transform.
        Builder.Set(colors, ("meaningText", Builder.Child<TextMesh>(Builder.GameObject("MeaningTextBar", colors).transform, "Meaning")), ("textColor", Builder.Child<TextMesh>(Builder.GameObject("TextColorBar", colors).transform, "Word")),
            ("yesButton", Kids<SpriteRenderer>(colors.transform, "yesButton", 1, _ => new Vector3(2, -5), true, 2.5f)[0].transform),
            ("noButton", Kids<SpriteRenderer>(colors.transform, "noButton", 1, _ => new Vector3(-2, -5), true, 2.5f)[0].transform));
        // The two bar objects are found by name after the line above has created them.
        Builder.Set(colors, ("MeaningTextBarTextRoot", colors.transform.Find("MeaningTextBar").gameObject), ("TextColorBarTextRoot", colors.transform.Find("TextColorBar").gameObject));

        var doubleMemory = GamePrefab<DoubleMemoryController>(gc, "DoubleMemoryControllerPrefab");
        // The two lines have four cards each at x = -3.3, -1.1, 1.1 and 3.3, on y = 1 and -3.
        // Select(Faces) adds the back and front, and ToList makes them now.
        Builder.Set(doubleMemory, ("open2CardsRef", Spot(doubleMemory, "Open2Cards", -1.5f, 3)), ("open4CardsRef", Spot(doubleMemory, "Open4Cards", -3.3f, 3)),
            ("line1", Kids<DoubleMemoryOption>(doubleMemory.transform, "Line1Card", 4, i => new Vector3(-3.3f + 2.2f * i, 1)).Select(Faces).ToList()),
            ("line2", Kids<DoubleMemoryOption>(doubleMemory.transform, "Line2Card", 4, i => new Vector3(-3.3f + 2.2f * i, -3)).Select(Faces).ToList()));

        var different = GamePrefab<DifferentOneController>(gc, "DifferentOneControllerPrefab");
        Builder.Set(different, ("optionsRoot", Builder.GameObject("Options", different).transform), ("GridStartPtRef3x3", Spot(different, "Grid3x3", -3, 3)),
            ("GridStartPtRef4x4", Spot(different, "Grid4x4", -3.3f, 3.3f)), ("GridStartPtRef4x5", Spot(different, "Grid4x5", -3.3f, 4)));
        // Twenty options, the cell count of a 4×5 grid, are all left at the origin, with no layout
        // here.
        Kids<DifferentOneOption>(different.transform.Find("Options"), "Option", 20, _ => Vector3.zero);

        var fishing = GamePrefab<FishingController>(gc, "FishingControllerPrefab");
        Builder.Add<PathEditor.PathCreator>(fishing.gameObject);
        Builder.Set(fishing, ("fishingOptionsRoot", Builder.GameObject("Fishers", fishing).transform), ("marksRoot", Builder.GameObject("Marks", fishing).transform));
        // Six fishers sit at x = -3.75 + 1.5i (-3.75 to 3.75) on y = 4, with 1.4 colliders and no
        // own sprite. Each gets a Man renderer child as manSprite.
        foreach (var o in Kids<FishingOption>(fishing.transform.Find("Fishers"), "Fisher", 6, i => new Vector3(-3.75f + 1.5f * i, 4), false, 1.4f))
            Builder.Set(o, "manSprite", Builder.Child<SpriteRenderer>(o, "Man"));
        Kids<FishingMark>(fishing.transform.Find("Marks"), "Mark", 6, i => new Vector3(-3.75f + 1.5f * i, -1), true);
        // The fish is a single FishingMark with a sprite directly under the root at (0, -5). Its
        // Mouth spot sits at the fish's own origin.
        var fish = Kids<FishingMark>(fishing.transform, "Fish", 1, _ => new Vector3(0, -5), true)[0].transform;
        Builder.Set(fishing, ("fish", fish), ("fishMouth", Spot(fish, "Mouth", 0, 0)), ("areaStart", Spot(fishing, "AreaStart", -3.5f, 3)), ("areaEnd", Spot(fishing, "AreaEnd", 3.5f, 0.5f)));
        // The fields option1ref to option6ref repeat the fishers' x positions, using i - 1 because
        // this loop counts from 1.
        for (int i = 1; i <= 6; i++) Builder.Set(fishing, "option" + i + "ref", Spot(fishing, "Option" + i + "Ref", -3.75f + 1.5f * (i - 1), 4));

        var correct = GamePrefab<CorrectOneController>(gc, "CorrectOneControllerPrefab");
        // The three mid cards at y = -1, -3 and -5 get a SortingGroup and no collider, since
        // tappable is false. The side buttons get 3 × 3 colliders, which GetComponent<Collider2D>
        // reads back.
        Builder.Set(correct, ("rightCardRoot", Builder.GameObject("RightCards", correct).transform), ("leftCardRoot", Builder.GameObject("LeftCards", correct).transform),
            ("fakeMidCardsRoot", Builder.GameObject("FakeMidCards", correct).transform), ("midCards", Kids<CorrectOneCard>(correct.transform, "MidCard", 3, i => new Vector3(0, -1 - 2 * i), false, 1.6f, typeof(UnityEngine.Rendering.SortingGroup), false)),
            ("rightSideButton", Kids<SpriteRenderer>(correct.transform, "RightSide", 1, _ => new Vector3(3, 0), false, 3)[0].GetComponent<Collider2D>()),
            ("leftSideButton", Kids<SpriteRenderer>(correct.transform, "LeftSide", 1, _ => new Vector3(-3, 0), false, 3)[0].GetComponent<Collider2D>()));
        // There are five cards per side at y = 4, 2, 0, -2 and -4, built like the mid cards.
        Kids<CorrectOneCard>(correct.transform.Find("RightCards"), "Card", 5, i => new Vector3(3, 4 - 2 * i), false, 1.6f, typeof(UnityEngine.Rendering.SortingGroup), false);
        Kids<CorrectOneCard>(correct.transform.Find("LeftCards"), "Card", 5, i => new Vector3(-3, 4 - 2 * i), false, 1.6f, typeof(UnityEngine.Rendering.SortingGroup), false);
        // Both fake mid cards sit at the same spot, (0, -1).
        Kids<CorrectOneCard>(correct.transform.Find("FakeMidCards"), "FakeCard", 2, _ => new Vector3(0, -1), false, 1.6f, typeof(UnityEngine.Rendering.SortingGroup), false);

        var firefly = GamePrefab<FireflyController>(gc, "FireflyControllerPrefab");
        // Numbers places n numbers at x = x0 + 2i and alternates y as i % 2 * 2 - 1, so -1, 1, -1,
        // and so on. Each gets a Back shape and a Value TextMesh.
        void Numbers(Transform root, int n, float x0)
        {
            foreach (var num in Kids<FireflyNumber>(root, "Number", n, i => new Vector3(x0 + 2 * i, i % 2 * 2 - 1), false, 1))
            {
                Shape("Back", num.transform, "firefly_number");
                Builder.Child<TextMesh>(num, "Value");
            }
        }
        foreach (string root in new[] { "numberRoot", "fakeNumRoot", "tutoNumRoot" })
        {
            var t = Builder.GameObject(root, firefly).transform;
            Builder.Set(firefly, root, t);
            // Each of the three roots gets six numbers from x = 3 to x = 13.
            Numbers(t, 6, 3);
        }
        Builder.Set(firefly, "obstacleRoot", Builder.GameObject("obstacleRoot", firefly).transform);
        // The four obstacles stand at x = 4, 7, 10 and 13, each with its own sprite.
        Kids<FireflyObstacle>(firefly.transform.Find("obstacleRoot"), "Obstacle", 4, i => new Vector3(4 + 3 * i, 0), true);
        Builder.Set(firefly, "containersRoot", Builder.GameObject("containersRoot", firefly).transform);
        // The three containers sit 12 apart (x = 0, 12, 24), matching their width of 12. Each has
        // empty RightLimit and LeftLimit children.
        foreach (var c in Kids<FireflyContainer>(firefly.transform.Find("containersRoot"), "Container", 3, i => new Vector3(12 * i, 0)))
        {
            Builder.Set(c, "width", 12f);
            Builder.GameObject("RightLimit", c);
            Builder.GameObject("LeftLimit", c);
        }
        // Just off the screen's right edge: a container passing it gets numbers that fit the sum left (a still body, so the trigger fires).
        var regen = Spot(firefly, "RegenNumReqCollider", 10, 0).gameObject;
        Builder.Add<BoxCollider2D>(regen).isTrigger = true;
        // Gravity scale 0 keeps the still body from falling away.
        Builder.Add<Rigidbody2D>(regen).gravityScale = 0;
        foreach (string root in new[] { "onlyNumScenariosRoot", "onlyObstScenariosRoot", "mixScenariosRoot" })
        {
            var t = Builder.GameObject(root, firefly).transform;
            Builder.Set(firefly, root, t);
            for (int k = 0; k < 4; k++)
            {
                // There are four inactive scenarios per root, each 12 wide.
                var scenario = Builder.Child<FireflyScenario>(t, "Scenario" + k, false);
                Builder.Set(scenario, "width", 12f);
                // Number scenarios and mixed scenarios get three numbers at x = -4, -2 and 0.
                if (root != "onlyObstScenariosRoot") Numbers(scenario.transform, 3, -4);
                // Obstacle scenarios and mixed scenarios get one obstacle at (2, 0). It has its
                // own 1.6 collider, plus a Block child with a further BoxCollider2D.
                if (root != "onlyNumScenariosRoot") foreach (var o in Kids<FireflyObstacle>(scenario.transform, "Obstacle", 1, _ => new Vector3(2, 0))) Builder.Add<BoxCollider2D>(Shape("Block", o.transform, "firefly_obstacle"));
            }
        }
        foreach (string layer in new[] { "tree", "mountain" })
        {
            var p = Builder.Child<FireflyParalaxer>(firefly, layer);
            Builder.Set(firefly, layer, p);
            // Each parallax layer holds three shapes of the same sprite, all at its origin.
            for (int i = 0; i < 3; i++) Shape(layer + i, p.transform, layer);
        }
        var fly = Kids<FireflyFly>(firefly.transform, "Fly", 1, _ => new Vector3(-3, 0), true)[0];
        Builder.Add<Rigidbody2D>(fly.gameObject);
        // The fly has a sprite, a Rigidbody2D and a trigger collider, starts at (-3, 0), and gets
        // a tapForce of 120.
        fly.GetComponent<BoxCollider2D>().isTrigger = true;
        Builder.Set(fly, "tapForce", 120f);
        Builder.Set(firefly, "fly", fly);

        var grid = GamePrefab<MemoryGridController>(gc, "MemoryGridControllerPrefab");
        Builder.Set(grid, ("gridRoot", Builder.GameObject("Grid", grid).transform), ("questionRoot", Builder.GameObject("Question", grid).transform),
            ("scalerFor2Grid", Vector2.one), ("scalerFor3Grid", Vector2.one * 0.8f), ("scalerFor4Grid", Vector2.one * 0.6f));
        // The 16 cells form a 4×4 grid at x = ±0.9 and ±2.7, on y = 2, 0.2, -1.6 and -3.4. The
        // lambda discards the card that Faces returns, which ForEach requires.
        Kids<MemoryGridElement>(grid.transform.Find("Grid"), "Cell", 16, i => Grid(i, 4, 1.8f, 2)).ForEach(c => Faces(c));
        // One question cell more than the largest question (4): after the last answer the game selects the next one.
        Kids<MemoryGridElement>(grid.transform.Find("Question"), "QuestionCell", 5, i => new Vector3(-2.7f + 1.8f * i, 5.5f));
        // The fields questionRefFor1 to questionRefFor4 sit at x = 0, -0.9, -1.8 and -2.7 on y =
        // 5.5.
        for (int i = 1; i <= 4; i++) Builder.Set(grid, "questionRefFor" + i, Spot(grid, "QuestionRef" + i, -0.9f * (i - 1), 5.5f));
        // For grid size n, the start point is at (-0.9(n - 1), 0.9(n - 1) - 1) and the end point
        // mirrors it. For example, n = 3 gives a start of (-1.8, 0.8) and an end of (1.8, -2.8).
        for (int i = 2; i <= 4; i++) Builder.Set(grid, ("startPtFor" + i + "Grid", Spot(grid, "Start" + i, -0.9f * (i - 1), 0.9f * (i - 1) - 1)), ("endPtFor" + i + "Grid", Spot(grid, "End" + i, 0.9f * (i - 1), -0.9f * (i - 1) - 1)));

        // The paper plane prefab gets no children, only m_GameType set to PAPERPLANE.
        Builder.Set(GamePrefab<PaperPlaneController>(gc, "PaperPlaneControllerPrefab"), "m_GameType", GameType.PAPERPLANE);
    }
}
