/// <summary>
/// The coin-pusher apps built from these scripts; AppInfo names the one this build is.
/// </summary>
public enum AppType
{
    Vanilla,
    Jackpot,
    Pirates,
    Haunted,
}
