/// <summary>
/// Holds the event names the game reports and passes them to Analytics.Send. The one-argument
/// overload sends only the name, which Send records with value 0. Each constant's value is the
/// exact string that the analytics log shows.
/// </summary>
public static class AnalyticManager
{
    public const string PlayButtonClicked = "PlayButtonClicked";
    public const string PlayTime = "PlayTime";
    public const string LastScore = "LastScore";
    public const string LastLevel = "LastLevel";
    public const string LastKill = "LastKill";
    public const string ControllerTypeStatic = "ControllerTypeStatic";
    public const string ControllerTypeDynamic = "ControllerTypeDynamic";
    public const string ReviveScreenOpened = "ReviveScreenOpened";
    public const string ReviveButtonClicked = "ReviveButtonClicked";
    public const string CloseReviveButtonClicked = "CloseReviveButtonClicked";
    public const string ShareSkinOnTwitter = "ShareSkinOnTwitter";
    public const string ShareSkinOnFacebook = "ShareSkinOnFacebook";

    public static void SendEvent(string eventName)
    {
        Analytics.Send(eventName);
    }

    public static void SendEvent(string eventName, float value)
    {
        Analytics.Send(eventName, value);
    }
}
