/// <summary>
/// Targets a navigation can go to: none, one of three screens, or a callback.
/// </summary>
public enum NavigationToTypes
{
    NoNavigation,
    MainMenu,
    SplashScreen,
    LoginScreen,
    Callback
}
