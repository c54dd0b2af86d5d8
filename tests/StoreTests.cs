// Purchases, ads and Facebook, played through the host. The billing stand-in answers unpaid unless a test
// sets StandInStore.Paid; ads are read from what the stand-in logs.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : HostTest
{
    /// <summary>
    /// Runs the host to the entry page, then opens the Facebook login from it, and returns the
    /// screen three seconds later, so a caller can read either the welcome or the cancellation
    /// popup from it.
    /// </summary>
    static string FacebookSignIn()
    {
        Host.RunUntilFirstPage();
        return Do("click UIGetStartedButton", "click UIFacebookLoginButton", "wait 3");
    }

    // Plays GAME from the games page to its end and returns the screen of each page after it.
    static string[] Play(string game) => new[] { Do("click " + game, "click UIStartTheGameButton", "click UISkipTutorialButton", "wait 64"),
        Do("click UIGameStatsContinueButton"), Do("click UIStatisticsContinueButton"), Do("click UIAfterGamePurchasePageCloseButton") };

    [Fact]
    public void BuyingPremiumEndsUnpaidUnlessTheStorePays()
    {
        SignUp();
        Games();
        string page = Do("click UIGetPremiumButton");
        Assert.Contains("m_MonthlyPrice \"Monthly\"", page);
        // The month button still being on the page one second after its click shows that the
        // purchase did not go through.
        Assert.Contains("MonthButton [button]", Do("click MonthButton", "wait 1"));
        Assert.False(Firebase.IsPremiumUser);
        Assert.Null(Me["premiumInfo"]);

        // After BuyPremium the page drops both the month button and the premium lock, and the
        // stored user record now holds IsPremiumUser true.
        string paid = BuyPremium();
        Assert.DoesNotContain("MonthButton", paid);
        Assert.DoesNotContain("Premium only", paid);
        Assert.True((bool)Me["premiumInfo"]["IsPremiumUser"]);
    }

    [Fact]
    public void RemovingAdsEndsUnpaidAndRestoreFindsNothing()
    {
        SignUp();
        Games();
        Do("click UIGetPremiumButton");
        Assert.Contains("RemoveAdsButton [button]", Do("click RemoveAdsButton", "wait 1"));
        // Restore runs while nothing is paid, so closing the page still shows the games locked
        // behind an ad.
        string after = Do("click UIIAPRestoreButton", "wait 1", "click UIPurchasePageCloseButton");
        Assert.Contains("LockText @350,-1000 \"Watch an ad to play\"", after);
        Assert.False(Firebase.HasAdsRemoved);
        Assert.Null(Me["HasRemoveAdsBought"]);
        Assert.Null(Me["premiumInfo"]);

        // From here purchases answer paid, so the same remove-ads click now succeeds; it sets only
        // HasRemoveAdsBought and leaves the premium flag false.
        StandInStore.Paid = true;
        string paid = Do("click UIGetPremiumButton", "click RemoveAdsButton", "wait 1");
        Assert.DoesNotContain("RemoveAdsButton", paid);
        Assert.DoesNotContain("Watch an ad to play", paid);
        Assert.True((bool)Me["HasRemoveAdsBought"]);
        Assert.False(Firebase.IsPremiumUser);
    }

    [Fact]
    public void AWatchedAdOpensTheGameForTheConfiguredTimeAndInterstitialsSpareOnlyPremium()
    {
        StartWith(("remote_config.json", "{\"WatchedRewardedAdsActiveTimePeriod\": 100}"));
        SignUp();
        Games();
        Assert.Contains("m_GameNameText \"Eggs\"", Do("click Eggs"));
        // Opening a locked game shows exactly one rewarded ad; the game's end then adds one
        // interstitial.
        Assert.Equal(new[] { "rewarded" }, Logged("Ad shown: "));
        Assert.Contains("UIGameStatsContinueButton", Play("Eggs")[0]);
        Assert.Equal(new[] { "rewarded", "interstitial" }, Logged("Ad shown: "));
        // Waits total 65 before the check that Eggs is still open and 105 before the lock returns,
        // which falls on either side of the configured 100.
        Assert.DoesNotContain("Watch an ad to play", Do("wait 1"));
        Assert.Contains("LockText @350,-1000 \"Watch an ad to play\"", Do("wait 40"));

        BuyPremium("click UIGetPremiumButton");
        Assert.True(Firebase.IsPremiumUser);
        Play("Balance");
        // As a premium user, a whole Balance game adds no ad, so the log keeps its two entries.
        Assert.Equal(new[] { "rewarded", "interstitial" }, Logged("Ad shown: "));
    }

    [Fact]
    public void FacebookSignsInAndACancelledLoginShowsItsPopup()
    {
        // The variable makes the login cancel; the finally clears it even when the assertion
        // fails, so the retry below can sign in.
        Environment.SetEnvironmentVariable("FB_CANCEL", "1");
        try { Assert.Contains("m_InformationText \"Facebook login was cancelled.\"", FacebookSignIn()); }
        finally { Environment.SetEnvironmentVariable("FB_CANCEL", null); }
        Assert.Null(Firebase.ActiveAuthUser);

        // Dismissing the popup with OK and logging in again now signs in as the test user.
        Assert.Contains("m_WelcomeText \"Hello Test User\"", Do("click OK", "click UIFacebookLoginButton", "wait 3"));
        Assert.True(Firebase.IsFacebookLogin);
    }

    [Fact]
    public void AfterAGameAFacebookUserSeesTheRegisteredFriends()
    {
        var db = Seed;
        // Only friend id 200 is a registered user, with a Balance best of 55; Carl's id 300 has no
        // user, so he stays off the list.
        db["users"] = JObject.Parse("{\"friend1\": {\"user_id\": \"friend1\", \"username\": \"Ann\", \"facebook_id\": \"200\"}}");
        db["Game_Histories"] = JObject.Parse("{\"friend1\": {\"BALANCE\": {\"GameCode\": 1, \"Best_Score\": 55}}}");
        StartWith(("firebase_db.json", db.ToString()), ("facebook_friends.json", "[{\"id\": \"200\", \"name\": \"Ann\"}, {\"id\": \"300\", \"name\": \"Carl\"}]"));
        FacebookSignIn();
        Games();
        // Index 2 is the screen after the statistics page's continue, the friends page.
        string friends = Play("Balance")[2];
        Assert.Contains("m_UsernameText \"Ann\"\nm_ScoreText \"55\"", friends);
        Assert.DoesNotContain("Carl", friends);
        Assert.Matches("m_UsernameText @0,-240 \"Test User\"\nm_ScoreText @0,-240 \"\\d+\"", friends); // the player's own row, second
        Assert.Contains("UIStatisticsFacebookFriendsContinueButton", friends);
    }
}
