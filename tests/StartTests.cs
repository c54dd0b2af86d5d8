using Xunit;

public class StartTests : HostTest
{
    [Fact]
    public void SplashThenTheEntryPageShows()
    {
        Assert.Contains("splash_logo", Host.Screen());
        Host.RunUntilFirstPage();
        Assert.Contains("UIGetStartedButton [button]", Host.Screen());
    }
}
