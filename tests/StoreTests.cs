// Purchases, ads, Facebook and sharing, played through the host. The billing stand-in answers unpaid unless a test
// sets StandInStore.Paid; ads and shares are read from the stand-ins' records.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using NatShareU;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : HostTest
{
    const string Unpaid = "m_InformationText \"The purchase could not be completed (PaymentDeclined)\"";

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
        string page = Do("click Order");
        Assert.Contains("MonthButton [button]", page);
        Assert.Contains("m_MonthlyPrice \"Monthly\"", page);
        Assert.Contains(Unpaid, Do("click MonthButton", "wait 1"));
        Assert.Contains("LockText @350,-1320 \"Premium only\"", Do("click OK", "click UIPurchasePageCloseButton"));
        Assert.False(Firebase.IsPremiumUser);
        Assert.Null(Me["premiumInfo"]);

        string paid = BuyPremium("click UIGetPremiumButton");
        Assert.DoesNotContain("MonthButton", paid);
        Assert.DoesNotContain("Premium only", paid);
        Assert.True((bool)Me["premiumInfo"]["IsPremiumUser"]);
        Assert.Contains("m_GameNameText \"Order\"", Do("click Order"));
    }

    [Fact]
    public void RemovingAdsEndsUnpaidAndRestoreFindsNothing()
    {
        SignUp();
        Games();
        Do("click UIGetPremiumButton");
        Assert.Contains(Unpaid, Do("click RemoveAdsButton", "wait 1"));
        string after = Do("click OK", "click UIIAPRestoreButton", "wait 1", "click UIPurchasePageCloseButton");
        Assert.Contains("LockText @350,-1000 \"Watch an ad to play\"", after);
        Assert.False(Firebase.HasAdsRemoved);
        Assert.Null(Me["HasRemoveAdsBought"]);
        Assert.Null(Me["premiumInfo"]);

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
        Assert.Equal(new[] { "rewarded" }, MobileAds.Shown);
        Assert.Contains("UIGameStatsContinueButton", Play("Eggs")[0]);
        Assert.Equal(new[] { "rewarded", "interstitial" }, MobileAds.Shown);
        Assert.DoesNotContain("Watch an ad to play", Do("wait 1"));
        Assert.Contains("LockText @350,-1000 \"Watch an ad to play\"", Do("wait 40"));

        BuyPremium("click UIGetPremiumButton");
        Assert.True(Firebase.IsPremiumUser);
        Play("Balance");
        Assert.Equal(new[] { "rewarded", "interstitial" }, MobileAds.Shown);
    }

    [Fact]
    public void FacebookSignsInAndACancelledLoginShowsItsPopup()
    {
        Environment.SetEnvironmentVariable("FB_CANCEL", "1");
        try { Assert.Contains("m_InformationText \"Facebook login was cancelled.\"", FacebookSignIn()); }
        finally { Environment.SetEnvironmentVariable("FB_CANCEL", null); }
        Assert.Null(Firebase.ActiveAuthUser);

        Assert.Contains("m_WelcomeText \"Hello Test User\"", Do("click OK", "click UIFacebookLoginButton", "wait 3"));
        Assert.True(Firebase.IsFacebookLogin);
    }

    [Fact]
    public void AfterAGameAFacebookUserSeesTheRegisteredFriends()
    {
        var db = Seed;
        db["users"] = JObject.Parse("{\"friend1\": {\"user_id\": \"friend1\", \"username\": \"Ann\", \"facebook_id\": \"200\"}}");
        db["Game_Histories"] = JObject.Parse("{\"friend1\": {\"BALANCE\": {\"GameCode\": 1, \"Best_Score\": 55}}}");
        StartWith(("firebase_db.json", db.ToString()), ("facebook_friends.json", "[{\"id\": \"200\", \"name\": \"Ann\"}, {\"id\": \"300\", \"name\": \"Carl\"}]"));
        FacebookSignIn();
        Games();
        string friends = Play("Balance")[2];
        Assert.Contains("m_UsernameText \"Ann\"\nm_ScoreText \"55\"", friends);
        Assert.DoesNotContain("Carl", friends);
        Assert.Contains("UIStatisticsFacebookFriendsContinueButton", friends);
    }

    [Fact]
    public void ShareAppSharesTheLinkAndTheStatsButtonSharesNothing()
    {
        FacebookSignIn();
        Games();
        BuyPremium("click UIGetPremiumButton");
        Assert.True(Firebase.IsPremiumUser);
        string stats = Play("Balance")[1];
        Assert.Contains("UIShareStatisticOnFacebookButton [button]", stats);
        Do("click UIShareStatisticOnFacebookButton");
        Assert.Empty(NatShare.SharedTexts);

        Do("click UIStatisticsFacebookFriendsContinueButton", "click MoreTab", "click UIShareAppButton");
        Assert.Equal(new[] { "https://example.com/braingame/share" }, NatShare.SharedTexts);
    }
}
