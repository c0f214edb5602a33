/// <summary>
/// The edition of this build: the Pro (paid) edition or the free one, as AppInfo says.
/// </summary>
public static class CoinDozerPlatforms
{
    public static bool IsPro
    {
        get { return AppInfo.Instance.Pro; }
    }
}
