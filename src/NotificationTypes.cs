/// <summary>
/// Three kinds of notification: error, success and warning.
/// </summary>
public enum NotificationTypes
{
    Error,
    Success,
    Warning
}
