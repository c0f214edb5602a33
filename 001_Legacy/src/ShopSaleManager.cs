using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The shop's timed discount sale (running until DiscountSaleEndDate, saved) and where a new player
/// stands in the onboarding of offers: the first days since install go through three cycles, and a
/// player who has bought anything counts as converted. The themed sale runs between the dates the
/// A/B variables give, under the seasonal theme they name (Invalid turns it off).
/// </summary>
public class ShopSaleManager : MonoBehaviourSingleton<ShopSaleManager>
{
	public enum OnBoardingState
	{
		FirstCycle,
		SecondCycle,
		ThirdCycle,
		PostThirdCycle,
		Converted
	}

	private const string DISCOUNT_SALE_END_DATE_SAVE_KEY = "ShopSaleManager.DiscountSaleEndDate";

	[SerializeField]
	private int m_days_per_onboarding_cycle = 3;

	private DateTime m_discount_sale_end_date;

	public DateTime DiscountSaleEndDate
	{
		get { return m_discount_sale_end_date; }
		set
		{
			m_discount_sale_end_date = value;
			SaveSystemHelper.set_date(DISCOUNT_SALE_END_DATE_SAVE_KEY, value);
		}
	}

	private SeasonalContentThemeType? m_themed_sale_theme;
	private DateTime? m_themed_sale_start_date;
	private DateTime? m_themed_sale_end_date;

	public bool IsAnySaleActive
	{
		get { return IsDiscountSaleActive || IsThemedSaleActive; }
	}

	public bool IsDiscountSaleActive
	{
		get { return DateTime.Now < m_discount_sale_end_date; }
	}

	/// <summary>
	/// The themed sale's theme, date and switch are the A/B variables' unless set here (for testing).
	/// </summary>
	public SeasonalContentThemeType ThemedSaleTheme
	{
		get { return m_themed_sale_theme ?? (SeasonalContentThemeType)ABVariables.THEMED_SALES_THEME.Value; }
	}

	public SeasonalContentThemeType ThemedSaleShopType
	{
		get { return ThemedSaleTheme; }
		set { m_themed_sale_theme = value; }
	}

	public bool IsThemedSaleEnabled
	{
		get { return ThemedSaleTheme != SeasonalContentThemeType.Invalid; }
		set { m_themed_sale_theme = value ? (SeasonalContentThemeType)Mathf.Max(1, ABVariables.THEMED_SALES_THEME.Value) : SeasonalContentThemeType.Invalid; }
	}

	public DateTime ThemedSaleStartDate
	{
		get { return m_themed_sale_start_date ?? DateTime.Parse(ABVariables.THEMED_SALES_START_DATE.Value, CultureInfo.InvariantCulture); }
		set { m_themed_sale_start_date = value; }
	}

	public DateTime ThemedSaleEndDate
	{
		get { return m_themed_sale_end_date ?? DateTime.Parse(ABVariables.THEMED_SALES_END_DATE.Value, CultureInfo.InvariantCulture); }
		set { m_themed_sale_end_date = value; }
	}

	/// <summary>
	/// The sales are turned on or off as the themed sale now says.
	/// </summary>
	public void try_to_activate_theme_sale()
	{
		MonoBehaviourSingleton<IAPManager>.Instance.process_sales();
	}

	public bool IsThemedSaleActive
	{
		get { return is_during_seasonal_sale(DateTime.Now, DateTime.Now); }
	}

	public string ThemedSaleDisplayName
	{
		get { return ThemedSaleTheme.ToString(); }
	}

	public string ShopSaleText
	{
		get { return ABVariables.SHOP_SALE_TEXT.Value; }
	}

	/// <summary>
	/// What is left of the themed sale; zero when none is running.
	/// </summary>
	public TimeSpan SaleTimeRemaining
	{
		get { return IsThemedSaleActive ? ThemedSaleEndDate - DateTime.Now : TimeSpan.Zero; }
	}

	public string SaleTimeRemainingText
	{
		get
		{
			TimeSpan time_remaining = SaleTimeRemaining;
			return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(time_remaining.TotalHours), time_remaining.Minutes, time_remaining.Seconds);
		}
	}

	/// <summary>
	/// Whether the themed sale runs at any time from start to end.
	/// </summary>
	public bool is_during_seasonal_sale(DateTime start, DateTime end)
	{
		return IsThemedSaleEnabled && start < ThemedSaleEndDate && end >= ThemedSaleStartDate;
	}

	public OnBoardingState CurrentOnBoardState
	{
		get
		{
			if (MonoBehaviourSingleton<IAPManager>.Instance.MadePurchaseEver)
			{
				return OnBoardingState.Converted;
			}
			int cycle = (int)((DateTime.Now - TimeManager.InstallDate).TotalDays / Mathf.Max(1, m_days_per_onboarding_cycle));
			return (OnBoardingState)Mathf.Clamp(cycle, (int)OnBoardingState.FirstCycle, (int)OnBoardingState.PostThirdCycle);
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_discount_sale_end_date = SaveSystemHelper.get_date(DISCOUNT_SALE_END_DATE_SAVE_KEY);
	}
}
