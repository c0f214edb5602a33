/// <summary>
/// The names of the ids in the AppIDs asset.
/// </summary>
public enum ValidAppIDs
{
    InternalCrossPromotionID,
    IronSourceAppKey,
    MoPubBannerID,
    MoPubInterstitialID,
}
