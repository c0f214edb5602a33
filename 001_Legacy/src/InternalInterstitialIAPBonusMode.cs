/// <summary>
/// Bonus mode interstitial; its "BonusMode" identifier selects serial data, callback names and
/// timer name.
/// </summary>
public class InternalInterstitialIAPBonusMode : InternalInterstitialIAP
{
    private const string IDLE_IAP_INTERSTITIAL_IDENTIFIER = "BonusMode";

    public InternalInterstitialIAPBonusMode() : base()
    {}

    public override string Identifier {
        get { return IDLE_IAP_INTERSTITIAL_IDENTIFIER; }
    }
}
