using System;
using UnityEngine;

/// <summary>
/// The shop's timed discount sale (running until DiscountSaleEndDate, saved) and where a new player
/// stands in the onboarding of offers: the first days since install go through three cycles, and a
/// player who has bought anything counts as converted.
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

	public bool IsAnySaleActive
	{
		get { return DateTime.Now < m_discount_sale_end_date; }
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
