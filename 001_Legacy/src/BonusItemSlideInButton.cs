using System;
using UnityEngine;

/// <summary>
/// A bonus offer that slides in on the HUD (its BonusButtonToast) for a premium item. Pressing it
/// buys the item, or first opens the item's confirmation dialog when it has one; the dialog's
/// buttons confirm, cancel or watch a video instead. Its buttons call the receivers registered as
/// "BonusItemSlideInButton.(identifier).(receiver)".
/// </summary>
public class BonusItemSlideInButton : MonoBehaviour
{
	private const string METRICS_SOURCE = "SlideInButton";

	[SerializeField]
	private string m_identifier = string.Empty;
	[SerializeField]
	private BonusToastPlacement m_toast_placement = BonusToastPlacement.Left;
	[SerializeField]
	private BonusButtonToast m_toast = null;
	[SerializeField]
	private float m_display_seconds = -1.0f;

	private PremiumItem m_premium_item;

	/// <summary>The identifier, and whether a confirmation dialog opened.</summary>
	public event Action<string, bool> on_button_pressed_event;
	/// <summary>The identifier and where the purchase was made.</summary>
	public event Action<string, string> on_purchase_made_event;
	public event Action<string> on_confirmation_cancelled_event;
	public event Action<string> on_watch_ad_event;

	public string Identifier
	{
		get { return m_identifier; }
	}

	public BonusToastPlacement ToastPlacement
	{
		get { return m_toast_placement; }
	}

	public bool Active { get; private set; }

	private void Awake()
	{
		register("on_button_pressed_receiver", on_button_pressed_receiver);
		register("on_confirm_receiver", on_confirm_receiver);
		register("on_cancel_receiver", on_cancel_receiver);
		register("on_watch_ad_receiver", on_watch_ad_receiver);
	}

	public void display(PremiumItem premium_item)
	{
		m_premium_item = premium_item;
		Active = premium_item != null;
		if (Active && m_toast != null)
		{
			m_toast.show(m_display_seconds);
		}
	}

	public void hide_immediate()
	{
		Active = false;
		if (m_toast != null)
		{
			m_toast.hide();
		}
	}

	private void register(string receiver, CallbackRegistryDelegate callback)
	{
		DefaultCallbackRegistry.Instance.register_callback(string.Format("BonusItemSlideInButton.{0}.{1}", m_identifier, receiver), callback);
	}

	private void on_button_pressed_receiver(int index, GameObject button)
	{
		if (m_premium_item == null)
		{
			return;
		}
		ResourceID confirmation = m_premium_item.ConfirmationDialogResourceID;
		bool confirmation_opened = confirmation != null && confirmation.IsValid;
		if (confirmation_opened)
		{
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(confirmation, m_premium_item.DialogDisplayParams);
		}
		on_button_pressed_event?.Invoke(m_identifier, confirmation_opened);
		if (!confirmation_opened)
		{
			purchase();
		}
	}

	private void on_confirm_receiver(int index, GameObject button)
	{
		purchase();
	}

	private void on_cancel_receiver(int index, GameObject button)
	{
		on_confirmation_cancelled_event?.Invoke(m_identifier);
	}

	private void on_watch_ad_receiver(int index, GameObject button)
	{
		if (m_premium_item == null)
		{
			return;
		}
		m_premium_item.apply_effects_with_video_watching();
		on_watch_ad_event?.Invoke(m_identifier);
	}

	private void purchase()
	{
		if (m_premium_item != null && MonoBehaviourSingleton<BonusItemsManager>.Instance.purchase_item(m_premium_item.Identifier, METRICS_SOURCE))
		{
			hide_immediate();
			on_purchase_made_event?.Invoke(m_identifier, METRICS_SOURCE);
		}
	}
}
