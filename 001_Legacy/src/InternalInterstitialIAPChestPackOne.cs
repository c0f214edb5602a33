/// <summary>
/// First chest pack interstitial; its "ChestPackOne" identifier selects the serial data, callback
/// names and timer name.
/// </summary>
public class InternalInterstitialIAPChestPackOne : InternalInterstitialIAP
{
    private const string IDLE_IAP_INTERSTITIAL_IDENTIFIER = "ChestPackOne";

    public InternalInterstitialIAPChestPackOne() : base()
    {}

    public override string Identifier {
        get { return IDLE_IAP_INTERSTITIAL_IDENTIFIER; }
    }
}
