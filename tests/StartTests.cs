using UnityEngine;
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

    // A script before it on the same object reads Instance before the singleton's own Awake: the singleton stays.
    [Fact]
    public void SingletonReadBeforeItsAwakeStays()
    {
        Host.RunUntilFirstPage();
        Object.DestroyImmediate(ButtonAnimatorUtil.Instance.gameObject);
        var go = new GameObject("Holder");
        go.SetActive(false);
        go.AddComponent<Reader>();
        var util = go.AddComponent<ButtonAnimatorUtil>();
        go.SetActive(true);
        Assert.True(util != null);
        Assert.Same(util, ButtonAnimatorUtil.Instance);
    }

    class Reader : MonoBehaviour
    {
        void Awake() => _ = ButtonAnimatorUtil.Instance;
    }
}
