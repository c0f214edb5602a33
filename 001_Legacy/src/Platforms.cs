using UnityEngine;

/// <summary>
/// What this build runs on: the device platform from the engine, the store it was installed from,
/// and the app and edition from AppInfo.
/// </summary>
public static class Platforms
{
    public const string AMAZON_INSTALLER_NAME = "com.amazon.venezia";

    public static Platform platform
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? Platform.IOS : Platform.Android; }
    }

    public static bool IsiOS
    {
        get { return platform == Platform.IOS; }
    }

    public static bool IsAmazon
    {
        get { return platform == Platform.Android && Application.installerName == AMAZON_INSTALLER_NAME; }
    }

    public static bool IsAmazonUnlocked
    {
        get { return IsAmazon && AppInfo.Instance.AmazonUnlocked; }
    }

    public static AppType AppType
    {
        get { return AppInfo.Instance.AppType; }
    }

    public static bool IsVanilla
    {
        get { return AppType == AppType.Vanilla; }
    }

    public static bool IsJackpot
    {
        get { return AppType == AppType.Jackpot; }
    }

    public static bool IsPirates
    {
        get { return AppType == AppType.Pirates; }
    }

    public static bool IsHaunted
    {
        get { return AppType == AppType.Haunted; }
    }
}
