// The prefab mini-games, each started from the games page by a signed-in user (premium through the billing
// stand-in where the game is locked, Eggs through its rewarded ad) and played as a player: right answers decided
// from the screen raise the score until the level rises, a wrong one costs time and shows the wrong indicator, and
// the time running out ends the game with the score.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PrefabGameTests : HostTest
{
    static int s_Score;
    static FirebaseGameInfo s_Completed;
    static readonly List<bool> s_Indicated = new List<bool>();

    static PrefabGameTests()
    {
        GameController.OnGameScoreUpdated += (_, score) => s_Score = score;
        GameController.OnGameCompleted += info => s_Completed = info;
        CorrectWrongIndicatorController.OnAnswerGiven += right => s_Indicated.Add(right);
    }

    public PrefabGameTests()
    {
        s_Score = 0;
        s_Completed = null;
        s_Indicated.Clear();
    }

    static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);
    static T Game<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    static string Tap(UnityEngine.Component c) => "tap " + c.transform.position.x.ToString(CultureInfo.InvariantCulture) + " " + c.transform.position.y.ToString(CultureInfo.InvariantCulture);
    static IEnumerable<T> Under<T>(UnityEngine.Transform t) where T : UnityEngine.Component =>
        t.Cast<UnityEngine.Transform>().SelectMany(Under<T>).Prepend(t.GetComponent<T>()).Where(c => c != null);
    static bool Near(UnityEngine.Component a, UnityEngine.Component b) => Math.Abs(a.transform.position.x - b.transform.position.x) < 1 && Math.Abs(a.transform.position.y - b.transform.position.y) < 1;
    static bool Open(UnityEngine.Component c) => c.GetComponent<UnityEngine.Collider2D>().enabled;

    // Right answers until the level rises (each raising the score, the next puzzle following), then a wrong one,
    // then the time runs out.
    static void Play(string title, bool premium, string shows, Func<string, string[]> right, Func<string, string[]> wrong, float settle = 1.5f)
    {
        string screen = StartGame(title, premium);
        Assert.True(Regex.IsMatch(screen, shows), screen);
        int level = GameController.instance.current_levelIndex;
        for (int i = 0; GameController.instance.current_levelIndex == level; i++)
        {
            Assert.True(i < 6, "the level does not rise\n" + screen);
            int score = s_Score;
            Do(right(screen));
            Do("wait 0.5");
            Assert.True(s_Score > score, "no score for the right answer\n" + screen);
            screen = Do("wait " + settle.ToString(CultureInfo.InvariantCulture));
        }
        Assert.DoesNotContain(false, s_Indicated);
        int before = s_Score, clock = Clock(screen);
        string after = Do(wrong(screen));
        Assert.Equal(before, s_Score);
        Assert.Equal(false, s_Indicated.Last());
        Assert.True(Clock(after) <= clock - 3, "no time lost: " + clock + " -> " + Clock(after));
        Do("wait 65");
        Assert.NotNull(s_Completed);
        Assert.Equal(FirebaseGameInfo.GameEndTypes.GameCompleted, s_Completed.GameEndingType);
        Assert.True(s_Completed.EndScore == s_Score && s_Score > 0);
    }

    static readonly Dictionary<string, string> s_Inks = new Dictionary<string, string>
    {
        ["FF0000FF"] = "RED", ["0000FFFF"] = "BLUE", ["000000FF"] = "BLACK", ["FFEB04FF"] = "YELLOW", ["00FF00FF"] = "GREEN",
        ["FFA300FF"] = "ORANGE", ["9933E6FF"] = "PURPLE", ["808080FF"] = "GREY", ["FFB5C4FF"] = "PINK", ["8B2B13FF"] = "BROWN",
    };

    [Fact]
    public void ColorMatch()
    {
        // Yes when the upper word names the ink of the lower word.
        string Answer(string s, bool right)
        {
            string meaning = Regex.Match(s, "Meaning [^\"]*\"(\\w+)\"").Groups[1].Value, ink = Regex.Match(s, "Word [^\"]*\"\\w+\" #(\\w+)").Groups[1].Value;
            return (s_Inks[ink] == meaning) == right ? "tapon yesButton0" : "tapon noButton0";
        }
        Play("Color Match", false, "Meaning \"\\w+\"(.|\\n)*Word \"\\w+\" #", s => new[] { Answer(s, true) }, s => new[] { Answer(s, false) });
    }

    // The tutorial rounds: the hand points at the answer, and answering it scores nothing.
    [Fact]
    public void TutorialShowsTheHandAndScoresNothing()
    {
        SignUp();
        Do("click UIWelcomeSkipTestButton", "click Color Match", "wait 1");
        string screen = Do("click UIStartTheGameButton", "wait 2");
        Assert.Contains("Hand @", screen);
        Assert.True(screen.Contains("<tutorial_hand>") && screen.Contains("Word"), screen);
        string meaning = Regex.Match(screen, "Meaning [^\"]*\"(\\w+)\"").Groups[1].Value, ink = Regex.Match(screen, "Word [^\"]*\"\\w+\" #(\\w+)").Groups[1].Value;
        Do(s_Inks[ink] == meaning ? "tapon yesButton0" : "tapon noButton0");
        Assert.Contains("Hand @", Do("wait 1.5"));
        Assert.Equal(0, s_Score);
        Assert.Null(s_Completed);
        Assert.Contains(true, s_Indicated);
    }

    [Fact]
    public void ChooseBigger()
    {
        double Value(string s, string option) => Convert.ToDouble(new System.Data.DataTable().Compute(
            Regex.Match(s, option + "0 @[^\\n]*\\nValue @[^\"]*\"([^\"]*)\"").Groups[1].Value.Replace("x", "*"), null));
        string Answer(string s, bool right)
        {
            double a = Value(s, "optionA"), b = Value(s, "optionB");
            string bigger = a > b ? "optionA0" : a < b ? "optionB0" : "optionEqual0";
            return right ? "tapon " + bigger : "tapon " + (bigger == "optionA0" ? "optionB0" : "optionA0");
        }
        Play("Choose Bigger", false, "optionA0 @.*\\nValue .*\\n(.|\\n)*optionB0 @.*\\nValue ", s => new[] { Answer(s, true) }, s => new[] { Answer(s, false) });
    }

    // The option whose look (sprite, colour, outline, pattern) no other option shares.
    static List<IGrouping<string, Item>> Looks(string s) => Items(s).Where(i => i.Name.EndsWith("Renderer")).GroupBy(i => i.X + "," + i.Y)
        .GroupBy(g => string.Join(" ", g.Select(i => i.Name + i.Show))).SelectMany(g => g.Select(o => (look: g.Key, o))).GroupBy(p => p.look, p => p.o.First()).ToList();
    static string DifferentOneAnswer(string s, bool right) => At(Looks(s).Where(g => (g.Count() == 1) == right).SelectMany(g => g).First());

    [Fact]
    public void DifferentOne()
    {
        Play("Different One", false, "spriteRenderer @", s => new[] { DifferentOneAnswer(s, true) }, s => new[] { DifferentOneAnswer(s, false) });
    }

    // A seed whose first six rows hold one group of shapes, each row left after one right answer: the odd shape of the
    // one group (by its shape, its colour or its turn) scores, and the seventh row shows the shapes of its own set.
    [Fact]
    public void DifferentOneWithOneGroupThenTheHarderShapes()
    {
        var seed = Seed;
        var rows = (Newtonsoft.Json.Linq.JArray)seed["Game_List"]["DIFFERENTONE"]["gameParameters"];
        for (int i = 0; i < rows.Count; i++) { rows[i]["difficultyIncreaseAmount"] = 1; if (i < 6) rows[i]["var1"] = 1; }
        StartWith(("firebase_db.json", seed.ToString()));
        string screen = StartGame("Different One", false);
        for (int level = 0; level < 6; level++)
        {
            int score = s_Score;
            Do(DifferentOneAnswer(screen, true));
            screen = Do("wait 1");
            Assert.True(s_Score > score, "no score at level " + level + "\n" + screen);
        }
        Assert.Equal(6, GameController.instance.current_levelIndex);
        Assert.Contains("<possibleSpriteGr3[", screen);
    }

    [Fact]
    public void MultipleCalculation()
    {
        // Number, sign, number (tapped in turn) that make the target.
        string[] Answer(string s, bool right)
        {
            var cards = Regex.Matches(s, "(Option\\d) @[^\\n]*\\nValue @[^\"]*\"([^\"]*)\"").Select(m => (name: m.Groups[1].Value, v: m.Groups[2].Value)).ToList();
            int target = int.Parse(Regex.Match(s, "resultText[^\"]*\"(\\d+)\"").Groups[1].Value);
            var nums = cards.Where(c => c.v.All(char.IsDigit)).ToList();
            foreach (var a in nums) foreach (var op in cards.Where(c => !c.v.All(char.IsDigit))) foreach (var b in nums.Where(b => b.name != a.name))
            {
                int x = int.Parse(a.v), y = int.Parse(b.v);
                int r = op.v == "+" ? x + y : op.v == "-" ? x - y : op.v == "x" ? x * y : y != 0 && x % y == 0 ? x / y : int.MinValue;
                if ((r == target) == right) return new[] { "tapon " + a.name, "tapon " + op.name, "tapon " + b.name };
            }
            throw new Exception("no answer on\n" + s);
        }
        Play("Multiple Calculation", true, "resultText[^\"]*\"\\d+\"", s => Answer(s, true), s => Answer(s, false));
    }

    [Fact]
    public void Eggs()
    {
        // The eggs opened in turn (the game's queue of them), tapped in that order once they take taps.
        string[] Answer(bool right)
        {
            Do("wait 4");
            var order = Get<Queue<Egg>>(Game<EggController>(), "moveQueue").ToArray();
            return right ? order.Select(Tap).ToArray() : new[] { Tap(Get<List<Egg>>(Game<EggController>(), "eggs").First(e => e.gameObject.activeSelf && e != order[0])) };
        }
        Play("Eggs", false, "Egg0 @", s => Answer(true), s => Answer(false), 0.1f);
    }

    [Fact]
    public void MemoryGrid()
    {
        // The cells that showed the asked icons, in the asked order, once the grid has turned.
        string[] Answer(bool right)
        {
            Do("wait 4");
            var game = Game<MemoryGridController>();
            var cells = Get<List<MemoryGridElement>>(game, "gridElements").Where(c => c.gameObject.activeSelf).ToList();
            var asked = Get<List<UnityEngine.Sprite>>(game, "questionSprites");
            return right ? asked.Select(icon => Tap(cells.First(c => c.MyIcon == icon))).ToArray() : new[] { Tap(cells.First(c => c.MyIcon != asked[0])) };
        }
        // The first right answer goes on up to a 4-item question (level 3): each scores, and the question after it comes.
        string[] UpToFour()
        {
            for (int n = 0; n < 4; )
            {
                var taps = Answer(true);
                n = Get<List<UnityEngine.Sprite>>(Game<MemoryGridController>(), "questionSprites").Count;
                int score = s_Score;
                Do(taps);
                Do("wait 0.5");
                Assert.True(s_Score > score, "no score for the right answer to a " + n + "-item question");
            }
            return Answer(true);
        }
        int calls = 0;
        Play("Memory Grid", true, "iconContainer @", s => calls++ == 0 ? UpToFour() : Answer(true), s => Answer(false), 0.1f);
    }

    // The cards showing the remembered pictures, once the cards take taps.
    static string[] DoubleMemoryAnswer(bool right)
    {
        Do("wait 4");
        var game = Game<DoubleMemoryController>();
        var answers = Get<List<UnityEngine.Sprite>>(game, "answerList");
        var cards = Get<List<DoubleMemoryOption>>(game, "line1").Concat(Get<List<DoubleMemoryOption>>(game, "line2")).Where(c => c.gameObject.activeSelf && Open(c)).ToList();
        return right ? cards.Where(c => answers.Contains(c.MyIcon)).Select(Tap).ToArray() : new[] { Tap(cards.First(c => !answers.Contains(c.MyIcon))) };
    }

    [Fact]
    public void DoubleMemory()
    {
        Play("Double Memory", true, "cardBack @", s => DoubleMemoryAnswer(true), s => DoubleMemoryAnswer(false), 0.1f);
    }

    // A seed whose second row opens four cards, left after one right answer: each card shown after the rise shows a
    // picture of its round, and the rounds still score.
    [Fact]
    public void DoubleMemoryWithMoreCards()
    {
        var seed = Seed;
        var rows = (Newtonsoft.Json.Linq.JArray)seed["Game_List"]["DOUBLEMEMORY"]["gameParameters"];
        rows[0]["difficultyIncreaseAmount"] = 1;
        rows[1]["var1"] = 4;
        StartWith(("firebase_db.json", seed.ToString()));
        StartGame("Double Memory", true);
        for (int round = 0; round < 3; round++)
        {
            int score = s_Score;
            var taps = DoubleMemoryAnswer(true);
            var game = Game<DoubleMemoryController>();
            var pictures = Get<List<UnityEngine.Sprite>>(game, "answerList").Concat(Get<List<UnityEngine.Sprite>>(game, "nextAnswerList")).ToList();
            Assert.All(Get<List<DoubleMemoryOption>>(game, "line1").Where(c => c.gameObject.activeSelf), c => Assert.Contains(c.MyIcon, pictures));
            Do(taps);
            Do("wait 0.5");
            Assert.True(s_Score > score, "no score in round " + round);
        }
    }

    [Fact]
    public void Puzzle()
    {
        // Each piece whose hole shows dragged into it (the game's match for it); a wrong one into another hole. First the
        // game's object is hidden and shown again (the game screen reopened) and the game gives its next puzzle; a piece
        // that fills its hole then lies as the hole does.
        bool reopened = false;
        string[] Answer(bool right)
        {
            if (!reopened)
            {
                reopened = true;
                var game = Game<PuzzleController>().gameObject;
                game.SetActive(false);
                game.SetActive(true);
                GameController.instance.GoToNextLevel(true);
                Do("wait 1");
            }
            var pieces = Get<List<PuzzleOption>>(Game<PuzzleController>(), "options").Where(o => o.gameObject.activeSelf && Open(o)).ToList();
            string Drag(PuzzleOption o, UnityEngine.Transform hole) => "drag " + Tap(o)[4..] + " " + Tap(hole)[4..];
            if (!right) return new[] { Drag(pieces[0], pieces[1].GetMyMatch()) };
            var filling = pieces.Where(o => o.GetMyMatch().gameObject.activeSelf).ToList();
            Do(filling.Select(o => Drag(o, o.GetMyMatch())).ToArray());
            Do("wait 0.55");
            Assert.All(filling, o => Assert.True(o.transform.eulerAngles == o.GetMyMatch().eulerAngles, o.transform.eulerAngles.ToString()));
            return new[] { "screen" };
        }
        Play("Puzzle", true, "outline @(.|\\n)*Part0 @[^\\n]*<mask (.|\\n)*questionImage <", s => Answer(true), s => Answer(false));
    }

    [Fact]
    public void Bee()
    {
        // A trace through neighbouring cells showing the asked icons in order. Before the first answer the game's object is
        // hidden and shown again (the game screen reopened); each question shows every asked icon.
        bool reopened = false;
        string[] Answer(bool right)
        {
            Do("wait 1");
            var game = Game<BeeController>();
            Assert.All(Get<List<BeeHexaCell>>(game, "question").Take(Get<int>(game, "numberOfItemQuestion")), c => Assert.True(c.gameObject.activeSelf, c.name));
            if (!reopened && (reopened = true)) { game.gameObject.SetActive(false); game.gameObject.SetActive(true); }
            var asked = Get<List<BeeHexaCell>>(game, "question").Take(Get<int>(game, "numberOfItemQuestion")).Select(c => c.MyIcon).ToList();
            var cells = Get<List<BeeHexaCell>>(game, "hexaCells").Where(c => c.gameObject.activeInHierarchy && Open(c)).ToList();
            if (!right) return new[] { Tap(cells.First(c => c.MyIcon != asked[0])) };
            List<BeeHexaCell> Path(List<BeeHexaCell> path) => path.Count == asked.Count ? path : cells
                .Where(c => !path.Contains(c) && c.MyIcon == asked[path.Count] && (path.Count == 0 || Near(c, path[^1])))
                .Select(c => Path(path.Append(c).ToList())).FirstOrDefault(p => p != null);
            return new[] { "drag " + string.Join(" ", Path(new List<BeeHexaCell>()).Select(c => Tap(c)[4..])) };
        }
        Play("Bee Hive", true, "QuestionCell|iconContainer @", s => Answer(true), s => Answer(false), 0.5f);
    }

    [Fact]
    public void CorrectOne()
    {
        // The side whose bar holds a card of the middle card's icon and colour.
        string[] Answer(bool right)
        {
            Do("wait 1");
            var game = Game<CorrectOneController>();
            var mid = Get<List<CorrectOneCard>>(game, "midCards")[Get<int>(game, "currentMiddleCardIndex")];
            bool onRight = Get<List<CorrectOneCard>>(game, "rightBarCards").Any(c => c.MyIcon == mid.MyIcon && c.MyColor == mid.MyColor);
            return new[] { onRight == right ? "tapon RightSide0" : "tapon LeftSide0" };
        }
        Play("Correct One", true, "iconContainer @3,(.|\\n)*iconContainer @-3,(.|\\n)*iconContainer @0,", s => Answer(true), s => Answer(false), 0.5f);
    }

    [Fact]
    public void Fishing()
    {
        // The fisher whose line (shown from the fisher) ends at the fish; the game is switched off and on again once.
        bool switched = false;
        string[] Answer(bool right)
        {
            if (!switched) { switched = true; var game = Game<FishingController>().gameObject; game.SetActive(false); game.SetActive(true); }
            var items = Items(Do("wait 1"));
            var fish = items.First(i => i.Name == "Fish0");
            return new[] { At(items.Where(i => i.Name == "lineRenderer").OrderBy(i => Regex.Match(i.Show, @"(\S+),(\S+)\]") is var m
                && Math.Abs(F(m.Groups[1].Value) - fish.X) + Math.Abs(F(m.Groups[2].Value) - fish.Y) < 0.1 != right).First()) };
        }
        Play("Fishing", true, "Man @(.|\\n)*Fish0 @", s => Answer(true), s => Answer(false), 0.5f);
    }

    [Fact]
    public void Fireflies()
    {
        // Flapping to keep the fly in the lower lane while its next number still fits under the target, and dropping
        // below that number otherwise; a fly left to fall leaves the band.
        string[] Fly()
        {
            var game = Game<FireflyController>();
            var fly = Game<FireflyFly>();
            for (int i = 0, score = s_Score; i < 400 && s_Score == score; i++)
            {
                int left = Get<int>(game, "target") - Get<int>(game, "currentSum");
                var next = Under<FireflyNumber>(game.transform).Where(n => n.gameObject.activeInHierarchy && n.transform.position.y < 0
                    && n.transform.position.x > fly.transform.position.x - 0.8f).OrderBy(n => n.transform.position.x).FirstOrDefault();
                float lane = next == null || next.transform.position.x > fly.transform.position.x + 5 || next.MyValue <= left ? -1.6f : -3.4f;
                Do(!fly.IsMoving || fly.transform.position.y < lane - 0.3f ? "tap 0 0" : "wait 0.1");
            }
            return new[] { "screen" };
        }
        Play("Fireflies", true, "Fly0 .*<Fly>(.|\\n)*targetText \"\\d+\"(.|\\n)*sumText \"0\"", s => Fly(), s => new[] { "wait 4" }, 0.1f);
    }
}
