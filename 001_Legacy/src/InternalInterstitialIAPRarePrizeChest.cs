/// <summary>
/// Rare prize chest offer; its identifier selects the matching serial data.
/// </summary>
public class InternalInterstitialIAPRarePrizeChest : InternalInterstitialIAP
{
    private const string IDLE_IAP_INTERSTITIAL_IDENTIFIER = "RarePrizeChest";

    public InternalInterstitialIAPRarePrizeChest() : base()
    {}

    public override string Identifier {
        get { return IDLE_IAP_INTERSTITIAL_IDENTIFIER; }
    }
}
