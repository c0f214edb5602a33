/// <summary>
/// Resolves store product identifiers for each coin pack, Dozer Dollars pack, sale variant and the
/// ad-removal purchase at the moment each property is read. Every getter branches first on
/// Platforms.platform and then on the store or edition: Android splits on Platforms.IsAmazon, while
/// iOS and Windows Phone split on CoinDozerPlatforms.IsPro. The chosen branch passes a key name to
/// get_app_id, and a platform the getter does not handle gets string.Empty. Nothing is cached, so a
/// change in the platform flags shows on the next read.
/// </summary>
public static class IAPIDs
{
	public static string IAPCoinsTier1ID
	{
		get
		{
			// Android is the only branch that looks at the store; the Pro flag is not consulted
			// here, so the Amazon and Google keys each cover both editions.
			if (Platforms.platform == Platform.Android)
			{
				// IsAmazon selects the Amazon store key; every other Android build gets the Google
				// key.
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_1_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_1_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				// iOS keys carry the IPAD suffix; a Pro build reads IAP_COINS_TIER_1_ID_IPAD_PRO,
				// and any other build reads the FREE key.
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_1_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_1_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				// The Windows Phone branch looks up keys with the IPHONE suffix, such as
				// IAP_COINS_TIER_1_ID_IPHONE_FREE on a non-Pro build.
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_1_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_1_ID_IPHONE_FREE");
			}

			// Reached on any platform other than Android, iOS and Windows Phone; the caller gets
			// an empty string instead of calling get_app_id.
			return string.Empty;
		}
	}
	/// <summary>
	/// Same selection as tier 1, with TIER_2 in each key; an Amazon device, for example, resolves
	/// IAP_COINS_TIER_2_ID_AMAZON.
	/// </summary>
	public static string IAPCoinsTier2ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_2_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_2_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				// Both iOS outcomes depend only on CoinDozerPlatforms.IsPro; this platform has no
				// store split like Android's.
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_2_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_2_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_2_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_2_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Tier 3 coin pack; a Google Android build resolves IAP_COINS_TIER_3_ID_GOOGLE because
	/// IsAmazon is false there.
	/// </summary>
	public static string IAPCoinsTier3ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_3_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_3_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_3_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_3_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_3_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_3_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Tier 4 coin pack; its keys follow the pattern IAP_COINS_TIER_4_ID_ plus the store suffix or
	/// the device-and-edition suffix.
	/// </summary>
	public static string IAPCoinsTier4ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_4_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_4_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_4_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_4_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_4_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_4_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// First Dozer Dollars tier; it uses the IAP_DOZER_DOLLARS_ key prefix with the same platform
	/// and edition branching as the coin tiers.
	/// </summary>
	public static string IAPDozerDollarsTier1ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_1_ID_AMAZON");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_1_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_1_ID_IPAD_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_1_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_1_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_1_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Dozer Dollars tier 2; an iOS free build resolves IAP_DOZER_DOLLARS_TIER_2_ID_IPAD_FREE.
	/// </summary>
	public static string IAPDozerDollarsTier2ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_2_ID_AMAZON");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_2_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_2_ID_IPAD_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_2_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_2_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_2_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Dozer Dollars tier 3; on a Windows Phone Pro build the key is
	/// IAP_DOZER_DOLLARS_TIER_3_ID_IPHONE_PRO.
	/// </summary>
	public static string IAPDozerDollarsTier3ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_3_ID_AMAZON");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_3_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_3_ID_IPAD_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_3_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_3_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_3_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Dozer Dollars tier 4. Each getter spells out its own six key names in full, so renaming a
	/// suffix means editing every getter in this class.
	/// </summary>
	public static string IAPDozerDollarsTier4ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_4_ID_AMAZON");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_4_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_4_ID_IPAD_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_4_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_DOZER_DOLLARS_TIER_4_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_DOZER_DOLLARS_TIER_4_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// First sale variant of coin tier 1: the key inserts SALE_1 after the tier number, giving
	/// IAP_COINS_TIER_1_SALE_1_ID_GOOGLE on Google Android.
	/// </summary>
	public static string IAPCoinsTier1Sale1ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_1_SALE_1_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_1_SALE_1_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_1_SALE_1_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_1_SALE_1_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_1_SALE_1_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_1_SALE_1_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Sale 1 price of coin tier 2; for example, an iOS Pro build resolves
	/// IAP_COINS_TIER_2_SALE_1_ID_IPAD_PRO.
	/// </summary>
	public static string IAPCoinsTier2Sale1ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_2_SALE_1_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_2_SALE_1_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_2_SALE_1_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_2_SALE_1_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_2_SALE_1_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_2_SALE_1_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Sale 1 price of coin tier 3; for example, an Amazon device resolves
	/// IAP_COINS_TIER_3_SALE_1_ID_AMAZON.
	/// </summary>
	public static string IAPCoinsTier3Sale1ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_3_SALE_1_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_3_SALE_1_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_3_SALE_1_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_3_SALE_1_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_3_SALE_1_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_3_SALE_1_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Sale 1 price of coin tier 4; an unhandled platform falls through to string.Empty, as with
	/// the base tiers.
	/// </summary>
	public static string IAPCoinsTier4Sale1ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_4_SALE_1_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_4_SALE_1_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_4_SALE_1_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_4_SALE_1_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_4_SALE_1_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_4_SALE_1_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Second sale variant of coin tier 1, keyed with SALE_2; the sale 1 and sale 2 getters differ
	/// only in that part of the key.
	/// </summary>
	public static string IAPCoinsTier1Sale2ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_1_SALE_2_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_1_SALE_2_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_1_SALE_2_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_1_SALE_2_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_1_SALE_2_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_1_SALE_2_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Sale 2 price of coin tier 2; for example, a non-Pro Windows Phone build resolves
	/// IAP_COINS_TIER_2_SALE_2_ID_IPHONE_FREE.
	/// </summary>
	public static string IAPCoinsTier2Sale2ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_2_SALE_2_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_2_SALE_2_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_2_SALE_2_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_2_SALE_2_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_2_SALE_2_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_2_SALE_2_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Sale 2 price of coin tier 3; for example, Google Android resolves
	/// IAP_COINS_TIER_3_SALE_2_ID_GOOGLE.
	/// </summary>
	public static string IAPCoinsTier3Sale2ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_3_SALE_2_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_3_SALE_2_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_3_SALE_2_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_3_SALE_2_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_3_SALE_2_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_3_SALE_2_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Sale 2 price of coin tier 4, the last getter in the sale family of this class.
	/// </summary>
	public static string IAPCoinsTier4Sale2ID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_COINS_TIER_4_SALE_2_ID_AMAZON");
				else
					return get_app_id("IAP_COINS_TIER_4_SALE_2_ID_GOOGLE");
			}
			else if (Platforms.platform == Platform.IOS)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_4_SALE_2_ID_IPAD_PRO");
				else
					return get_app_id("IAP_COINS_TIER_4_SALE_2_ID_IPAD_FREE");
			}
			else if (Platforms.platform == Platform.WINDOWS_PHONE)
			{
				if (CoinDozerPlatforms.IsPro)
					return get_app_id("IAP_COINS_TIER_4_SALE_2_ID_IPHONE_PRO");
				else
					return get_app_id("IAP_COINS_TIER_4_SALE_2_ID_IPHONE_FREE");
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Ad removal has an identifier only on Android, chosen between the Amazon and Google keys; iOS
	/// and Windows Phone reach the final return and get string.Empty.
	/// </summary>
	public static string IAPRemoveAdsID
	{
		get
		{
			if (Platforms.platform == Platform.Android)
			{
				if (Platforms.IsAmazon)
					return get_app_id("IAP_REMOVE_ADS_ID_AMAZON");
				else
					return get_app_id("IAP_REMOVE_ADS_ID_GOOGLE");
			}
			
			// On iOS this line runs even on a Pro build, because this getter has no iOS branch.
			return string.Empty;
		}
	}

	/// <summary>
	/// Takes the key name built by a getter; a null or empty name yields string.Empty without any
	/// further lookup.
	/// </summary>
	private static string get_app_id(string id_name)
	{
		if (string.IsNullOrEmpty(id_name))
			return string.Empty;
		
		return null;
	}
}
