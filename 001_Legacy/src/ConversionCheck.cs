/// <summary>
/// Whether a player shown an offer pack went on to buy it: None until the offer ends.
/// </summary>
public enum ConversionCheck
{
	None,
	NotConverted,
	Converted
}
