/// <summary>
/// The device platform. The files compare against several spellings of the same platform, so the
/// spellings of one platform share its value.
/// </summary>
public enum Platform
{
    Android = 0,
    ANDROID = Android,
    AndroidPlayer = Android,
    PLATFORM_ANDROID = Android,

    IOS = 1,
    iOS = IOS,
    iPhone = IOS,
    IPad = IOS,
    TouchHD = IOS,
    STANDARD_IPHONE = IOS,
    STANDARD_IPAD = IOS,
    PLATFORM_IPAD = IOS,
    PLATFORM_IPHONE_RETINA = IOS,

    WINDOWS_PHONE = 2,
    tvOS = 3,
}
