/// <summary>
/// Offline regen boost interstitial; its "OfflineRegenBoost" identifier selects the serial data,
/// callback names and timer name.
/// </summary>
public class InternalInterstitialIAPOfflineRegenBoost : InternalInterstitialIAP
{
    private const string IDLE_IAP_INTERSTITIAL_IDENTIFIER = "OfflineRegenBoost";

    public InternalInterstitialIAPOfflineRegenBoost() : base()
    {}

    public override string Identifier {
        get { return IDLE_IAP_INTERSTITIAL_IDENTIFIER; }
    }
}
