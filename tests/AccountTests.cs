// The account jobs: auto-login at start, sign up, sign in, reset password, sign out, and the error popup's navigation.
using System.IO;
using UnityEngine;
using Xunit;

public class AccountTests : HostTest
{

    /// <summary>
    /// Skips the welcome test, opens the More tab, signs out, then waits one second of game time
    /// and returns that screen.
    /// </summary>
    static string SignOut() => Do("click UIWelcomeSkipTestButton", "click MoreTab", "click UISignOutButton", "wait 1");

    [Fact]
    public void StoredUserSignsInByItselfAtTheNextStart()
    {
        SignUp();
        // The password typed at sign-up must not appear in the stored PlayerPrefs file as plain
        // text.
        Assert.DoesNotContain("secret1", File.ReadAllText(DataFile("PlayerPrefs.json")));
        // A new start on the same data folder finds the user that sign-up stored, with no input
        // given.
        Host.Start();
        string seen = "";
        // Polls in 0.1 s steps, at most 100 of them (10 s of game time), and keeps every screen
        // seen, so the loading percentage shown on the way can be checked after the greeting
        // appears.
        for (int i = 0; i < 100 && !seen.Contains("Hello Bob"); i++) seen += Do("wait 0.1");
        // Needs a two-digit percentage from 10 to 99; for example "45%" matches, while "5%" or
        // "100%" alone would not.
        Assert.Matches("m_Text \"[1-9][0-9]%\"", seen);
        Assert.Contains("m_WelcomeText \"Hello Bob\"", Host.Screen());
        Assert.True(Firebase.FirebaseInformationsLoaded);
    }

    [Fact]
    public void SignUpWithEmailStoresTheUser()
    {
        Assert.Contains("m_WelcomeText \"Hello Bob\"", SignUp());
        // Me reads the users entry from firebase_db.json, so this checks the name in the stored
        // database and not only on screen.
        Assert.Equal("Bob", (string)Me["username"]);
    }

    [Fact]
    public void SignInWithEmailLoadsTheUsersData()
    {
        SignUp();
        SignOut();
        Assert.Contains("m_WelcomeText \"Hello Bob\"", Do("click UIGetStartedButton", "click UIAlreadyMemberButton",
            "type Email bob@example.com", "type Password secret1", "click UILoginButton", "wait 3"));
        Assert.True(Firebase.FirebaseInformationsLoaded);
        Assert.Equal("Bob", Firebase.Current_Player.username);
        // The password also stays out of PlayerPrefs after a sign-in.
        Assert.DoesNotContain("secret1", File.ReadAllText(DataFile("PlayerPrefs.json")));
    }

    [Fact]
    public void ResetPasswordShowsTheSuccessPopup()
    {
        SignUp();
        SignOut();
        Do("click UIGetStartedButton", "click UIAlreadyMemberButton", "click UIForgetPasswordButton", "type Email bob@example.com");
        Assert.Contains("We sent you an e-mail to reset your password.", Do("click UIForgetPasswordSendButton"));
    }

    [Fact]
    public void SignOutClearsTheStoredUserAndShowsTheEntryPage()
    {
        SignUp();
        // A changed More-page switch makes UpdateSettings throw during sign-out (the user is already cleared); sign-out still ends.
        string screen = Do("click UIWelcomeSkipTestButton", "click MoreTab", "select SoundSwitch 0", "click UISignOutButton", "wait 1");
        Assert.Contains("UIGetStartedButton [button]", screen);
        Assert.DoesNotContain("UISignOutButton", screen);
        // Each of the three stored login keys reads as an empty string after sign-out.
        foreach (string key in new[] { "uName", "uPass", "fToken" }) Assert.Equal("", PlayerPrefs.GetString(key));
        Assert.Null(Firebase.ActiveAuthUser);
    }

    // Every refusal of the sign-in service shows its text in the error popup; OK closes it and the page stays (NoNavigation).
    [Fact]
    public void AuthErrorsShowTheErrorPopup()
    {
        SignUp();
        SignOut();
        // A second name with Bob's e-mail and no password: the missing password is refused first,
        // before the duplicate e-mail.
        Do("click UIGetStartedButton", "click UISignUpWithEmailButton", "type Name Ann", "type Email bob@example.com");
        Assert.Contains("Please enter your password.", Do("click UISignUpButton"));
        Do("click OK", "type Password other1");
        Assert.Contains("This e-mail address is already in use.", Do("click UISignUpButton"));
        // Closing the sign-up popup leads back to the entry page, where the login page is opened.
        Do("click OK", "click UISignUpPopupCloseButton", "click UIAlreadyMemberButton", "type Email bob@example.com", "type Password wrong1");
        Assert.Contains("The password is wrong.", Do("click UILoginButton"));
        Do("click OK", "click UIForgetPasswordButton", "type Email nobody@example.com");
        Assert.Contains("No account was found for this e-mail.", Do("click UIForgetPasswordSendButton"));
        string screen = Do("click OK");
        Assert.DoesNotContain("m_InformationText", screen);
        Assert.Contains("UIForgetPasswordSendButton [button]", screen);
    }

    // Auto-login that fails (the stored user's account is gone) asks with a Callback popup; OK runs it: the login scene.
    [Fact]
    public void FailedAutoLoginPopupCallsBackToTheLoginScene()
    {
        SignUp();
        Host.Stop();
        // With the database file gone, the stored user's account no longer exists, so the
        // automatic sign-in is refused.
        File.Delete(DataFile("firebase_db.json"));
        Host.Start();
        Assert.Contains("Could not sign you in again. Please sign in.", Do("wait 3"));
        // Host.Do is called directly, then RunUntilFirstPage lets the scene load before the screen
        // is read.
        Host.Do("click OK");
        Host.RunUntilFirstPage();
        Assert.Contains("UIGetStartedButton [button]", Host.Screen());
    }
}
