/*
 * Opens one dialog offering a way to get more coins or premium currency.
 * open_not_enough_currency_dialog fills shared named values for the header, premium mode, active
 * button and quick purchase product, picks the button by comparing priority numbers from
 * ABVariables, then opens the dialog by resource id and keeps a reference until the dialog's
 * destroy event. init must run first; before it, opening does nothing. A dismissal callback
 * registered by string name sends the player to the main screen when a positive button index is
 * pressed, then raises the dismissed event.
 */
using System;
using UnityEngine;

public class NotEnoughCurrencyDialogManager : MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>
{
	public static event Action<bool> on_not_enough_currency_dialog_dismissed_event;
	public static event Action<string, NotEnoughCurrencyDialogManager.ButtonType> on_not_enough_currency_dialog_opened_event;

	[SerializeField]
	private ResourceID m_not_enough_currency_dialog_id = null;

	private NamedValueString m_dialog_header = null;
	private NamedValueInt m_active_button = null;
	private NamedValueBool m_is_premium_mode = null;
	private NamedValueInt m_quick_iap_shop_product_type = null;

	private ResourceBar m_resource_bar = null;
	
	/// <summary>
	/// Non-null means a dialog is being tracked; it is set when opening succeeds and cleared by the
	/// destroy listener or when the opened object has no DialogBase.
	/// </summary>
	public GameObject m_dialog = null;
	private bool m_has_inited = false;   // need this because the UsableMachinePremiumUpsells need to init earlier than normal list of booties.

	public enum CurrencyType
	{
		Primary,
		Premium,
	}
	
	public enum ButtonType
	{
		Invalid = 0,
		SpinWheelCurrency,
		SlotCurrency,
		SpinWheelVideo,
		DailyGift,   // currently not used, might be adding this button
		SpecialOffer,
		QuickIAP,
		FreeCoins,
		FreePremiumCurrency
	}

	/// <summary>
	/// On Jackpot this checks the slot machine's spins; on Pirates, or on Vanilla when the current
	/// machine id is "Casino", it checks the "SlotMachine" mini game's consumable count. Every
	/// other case gives false.
	/// </summary>
	private bool SlotSpinsAvailable
	{
        get
        { 
            if (Platforms.IsJackpot)
			{
				return MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Spins > 0;
			}
			else if (Platforms.IsPirates || (Platforms.IsVanilla && MachineProxy.CurrentMachineIdentifier == "Casino"))
            {
                MiniGame slot_machine = MonoBehaviourSingleton<MiniGameManager>.Instance.get_mini_game_by_name("SlotMachine");
                return slot_machine.ConsumableCount > 0;
            }
            return false;
        }
	}

	public bool IsDialogOpen
	{
		get 
		{
			return m_dialog != null;
		}
	}

	void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		StopwatchHelper.Start();
		m_dialog_header = NamedValueRegistry.Root.set_string("NotEnoughCurrency.Header", "GET MORE COINS");
		m_active_button = NamedValueRegistry.Root.set_int("NotEnoughCurrency.ActiveButton", (int)NotEnoughCurrencyDialogManager.ButtonType.FreeCoins);
		m_is_premium_mode = NamedValueRegistry.Root.set_bool("NotEnoughCurrency.IsPremiumMode", false);
		m_quick_iap_shop_product_type = NamedValueRegistry.Root.set_int("NotEnoughCurrency.QuickIAP.ShopProductType", (int)ShopProductType.PremiumCurrencyOne);

		DefaultCallbackRegistry.Instance.register_callback("NotEnoughCurrency.on_dialog_dimissed", new CallbackRegistryDelegate(on_dialog_dimissed));
		
		m_has_inited = true;
		StopwatchHelper.Stop();
	}

	/// <summary>
	/// item_cost defaults to -1, which makes a chosen quick purchase button fall back to Invalid.
	/// The resource_bar, if given, is dismissed when the dialog is destroyed.
	/// </summary>
	public void open_not_enough_currency_dialog(CurrencyType currency_type, string source, int item_cost = -1, bool iap_only = false, ResourceBar resource_bar = null)
	{
		// Before init the named values are still null, so the call returns without doing anything.
		if (!m_has_inited)
			return;

		m_resource_bar = resource_bar;

		m_is_premium_mode.Value = (currency_type == NotEnoughCurrencyDialogManager.CurrencyType.Premium);
		if (m_is_premium_mode.Value)
			m_dialog_header.Value = (Platforms.IsVanilla) ? "GET MORE DOZER DOLLARS" : "GET MORE GEMS";
		else
			m_dialog_header.Value = "GET MORE COINS";

		set_active_button_by_priority(iap_only);

		// set_quick_iap_values may switch the button to Invalid, and the opened event then reports
		// Invalid.
		if ((ButtonType)m_active_button.Value == ButtonType.QuickIAP)
			set_quick_iap_values(item_cost);

		m_dialog = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_not_enough_currency_dialog_id, null);
		// When opening fails, m_dialog stays null, so IsDialogOpen reports false and no opened
		// event fires.
		if (m_dialog == null)
		{
			return;
		}
		
		DialogBase dialog_base = m_dialog.GetComponent<DialogBase>();
		if (dialog_base == null)
		{
			// Without a DialogBase there is no destroy event to clear the reference later, so it
			// is dropped at once.
			m_dialog = null;
			return;
		}
		dialog_base.on_destroy_event += on_dialog_destroyed_listener;

		if (on_not_enough_currency_dialog_opened_event != null)
		{
			on_not_enough_currency_dialog_opened_event(dialog_base.Name, (ButtonType)m_active_button.Value);
		}
	}

	private void on_dialog_destroyed_listener(DialogBase dialog)
	{
		if (m_resource_bar != null)
		{
			m_resource_bar.dismiss();
		}

		m_dialog = null;
	}

	public void close()
	{
		if (IsDialogOpen)
			MonoBehaviourSingleton<DialogManager>.Instance.close(m_dialog);
	}
	
	/// <summary>
	/// Do not listen to this on_dialog_dimissed_delegate event, use the "on_not_enough_currency_dialog_dismissed_event"
	/// </summary>
	public void on_dialog_dimissed(int index, GameObject button)
	{
		// Any positive index counts as a chosen option; zero or a negative index only raises the
		// event with false.
		if (index > 0) 
		{
			MonoBehaviourSingleton<DialogManager>.Instance.close_all_dialogs();
			Menus.set_screen(ScreenType.Main, false);
		}

		if (on_not_enough_currency_dialog_dismissed_event != null)
		{
			on_not_enough_currency_dialog_dismissed_event((index > 0));
		}
	}

	private void set_quick_iap_values(int item_cost)
	{
		// A cost of zero or below, including the default -1, has no product to match, so the
		// button falls back to Invalid.
		if (item_cost <= 0)
		{
			m_active_button.Value = (int)ButtonType.Invalid;
			return;
		}
		
		m_quick_iap_shop_product_type.Value = (int)MonoBehaviourSingleton<ShopManager>.Instance.get_premium_currency_product_to_pay_for(item_cost);
	}

	/// <summary>
	/// Each available option replaces the current choice only when its priority number is strictly
	/// lower, so the smallest number wins and ties go to the option checked first. Example: in
	/// premium mode with offer wall priority 3 and quick purchase priority 1, QuickIAP wins. If
	/// nothing qualifies, or every priority equals int.MaxValue, the button stays Invalid.
	/// </summary>
	private void set_active_button_by_priority(bool iap_only) 
	{
		ButtonType active_button = ButtonType.Invalid;
		int lowest_priority = int.MaxValue;
		
		// *** ALWAYS SHOW REGARDLESS OF Y or C GEM BALANCE
		if (m_is_premium_mode.Value && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_IS_OFFERWALL.Value < lowest_priority) 
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_IS_OFFERWALL.Value;
			active_button = ButtonType.FreePremiumCurrency;
		} 
		
		if (!m_is_premium_mode.Value && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_TJ_OFFERWALL.Value < lowest_priority) 
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_TJ_OFFERWALL.Value;
			active_button = ButtonType.FreeCoins;
		}
		
		// *** ONLY SHOW IF PLAYERS HAS Y GEMS
		if (m_is_premium_mode.Value && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_QUICK_IAP.Value < lowest_priority) 
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_QUICK_IAP.Value;
			active_button = ButtonType.QuickIAP;
		} 
		
		// The special offer depends only on offer pack availability, not on premium mode or
		// iap_only.
		if (MonoBehaviourSingleton<ShopManager>.Instance.IsOfferPackAvailable && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SPECIAL_OFFER.Value < lowest_priority)
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SPECIAL_OFFER.Value;
			active_button = ButtonType.SpecialOffer;
		}

		// *** ONLY SHOW IF NOT iap_only
		if (!iap_only && MonoBehaviourSingleton<SpinWheelManager>.Instance.CanWatchVideoForSpins && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_VIDEO.Value < lowest_priority)
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_VIDEO.Value;
			active_button = ButtonType.SpinWheelVideo;
		}
		
		if (!iap_only && SlotSpinsAvailable && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SLOT_CURRENCY.Value < lowest_priority) 
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SLOT_CURRENCY.Value;
			active_button = ButtonType.SlotCurrency;
		} 
		
		// Spin wheel currency also needs the wheel unlocked and at least one spin held.
		if (!iap_only && MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked && MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.SpinWheelSpins, 1) && ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_CURRENCY.Value < lowest_priority) 
		{
			lowest_priority = ABVariables.NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_CURRENCY.Value;
			active_button = ButtonType.SpinWheelCurrency;
		}
		
		m_active_button.Value = (int)active_button;
	}
}
