/// <summary>
/// Second chest pack interstitial; its "ChestPackTwo" identifier selects the serial data, callback
/// names and timer name.
/// </summary>
public class InternalInterstitialIAPChestPackTwo : InternalInterstitialIAP
{
    private const string IDLE_IAP_INTERSTITIAL_IDENTIFIER = "ChestPackTwo";

    public InternalInterstitialIAPChestPackTwo() : base()
    {}

    public override string Identifier {
        get { return IDLE_IAP_INTERSTITIAL_IDENTIFIER; }
    }
}
