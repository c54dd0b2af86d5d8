// Every test plays the game through the host, as a user would, on a data folder of its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
    readonly string m_DataDir = Path.Combine(Path.GetTempPath(), "braingame-test-" + Guid.NewGuid().ToString("N"));
    static readonly StringWriter s_Log = new StringWriter();

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_DataDir);
        s_Log.GetStringBuilder().Clear();
        Console.SetError(s_Log);
        Host.Start();
    }

    // Does each action in turn and returns the screen after the last one.
    protected static string Do(params string[] lines)
    {
        return lines.Select(Host.Do).ToList().Last(); // ToList runs every action; Last() alone would run only the last
    }

    protected static string SignUp(string name = "Bob", string email = "bob@example.com", string password = "secret1")
    {
        Host.RunUntilFirstPage();
        return Do("click UIGetStartedButton", "click UISignUpWithEmailButton", "type Name " + name, "type Email " + email,
            "type Password " + password, "click UISignUpButton", "wait 3");
    }

    protected static string Games() => Do("click UIWelcomeSkipTestButton", "wait 2");

    // Premium through the billing stand-in: paid, then the purchase page (opened by OPEN) sells the monthly plan.
    protected static string BuyPremium(params string[] open)
    {
        UnityEngine.Purchasing.StandInStore.Paid = true;
        return Do(open.Concat(new[] { "click MonthButton", "wait 2" }).ToArray());
    }

    // From the games page (a locked game after buying premium), past the tutorial.
    protected static string StartGame(string title, bool premium)
    {
        SignUp();
        string screen = Games();
        if (premium) screen = BuyPremium("click " + title);
        if (!screen.Contains("UIStartTheGameButton")) screen = Do("click " + title, "wait 1");
        Assert.Contains("m_GameNameText \"" + title + "\"", screen);
        return Do("click UIStartTheGameButton", "click UISkipTutorialButton", "wait 4");
    }

    // What the game logged (stderr) in lines that start with PREFIX, the prefix cut off.
    protected static string[] Logged(string prefix) => s_Log.ToString().Split('\n')
        .Where(l => l.StartsWith(prefix)).Select(l => l[prefix.Length..].TrimEnd()).ToArray();

    protected static string DataFile(string name) => Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), name);
    protected static JObject Db => JObject.Parse(File.ReadAllText(DataFile("firebase_db.json")));
    protected static JObject Seed => JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "seed.json")));
    protected static FirebaseController Firebase => GenericSingletonClass<FirebaseController>.Instance;
    protected static JToken Me => Db["users"]?[Firebase.ActiveAuthUser.UserId];

    // Files in the data folder, then a fresh start that reads them.
    protected static void StartWith(params (string name, string json)[] files)
    {
        Directory.CreateDirectory(DataFile(""));
        foreach (var (name, json) in files) File.WriteAllText(DataFile(name), json);
        Host.Start();
    }

    // One shown object: its name, position (none shown at 0,0) and what it shows.
    protected record Item(string Name, float X, float Y, string Show);

    protected static List<Item> Items(string screen) => screen.Split('\n')
        .Select(l => Regex.Match(l, @"^(\S+)(?: @(-?[\d.]+),(-?[\d.]+))? (.*)$")).Where(m => m.Success)
        .Select(m => new Item(m.Groups[1].Value, F(m.Groups[2].Value), F(m.Groups[3].Value), m.Groups[4].Value)).ToList();

    protected static float F(string s) => s == "" ? 0 : float.Parse(s, CultureInfo.InvariantCulture);
    protected static string At(Item i) => string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", i.X, i.Y);
    protected static int Clock(string screen) => Regex.Match(screen, "textMesh \"(\\d\\d):(\\d\\d)\"") is var m && m.Success
        ? int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value) : throw new Xunit.Sdk.XunitException("no clock");

    public void Dispose()
    {
        Host.Stop();
        Directory.Delete(m_DataDir, true);
    }
}
