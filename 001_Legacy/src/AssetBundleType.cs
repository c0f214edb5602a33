/// <summary>
/// The downloadable content bundles, one for each seasonal event in calendar order.
/// AssetBundleManager maps each to its bundle id and its asset path.
/// </summary>
public enum AssetBundleType
{
	Invalid,
	SeasonalNewYear,
	SeasonalValentine,
	SeasonalStPatrick,
	SeasonalEaster,
	SeasonalMothersDay,
	SeasonalFathersDay,
	SeasonalFourthOfJuly,
	SeasonalSummerSale,
	SeasonalLaborDay,
	SeasonalHalloween,
	SeasonalThanksgiving,
	SeasonalChristmas
}
