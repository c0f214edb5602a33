/// <summary>
/// Warns that one offer pack's sale is ending, with the pack chosen by the serialized id. Name and
/// body text come from the pack found by that id, while FireTime and Schedulable read
/// OfferPackManager.CurrentPack instead. It is schedulable only when the current pack's OfferName
/// equals the ABVariables string for the id, the pack is active and the fire time is still ahead.
/// </summary>
public class NotificationOfferPackEnding : Notification
{
	[UnityEngine.SerializeField]
	private string m_offer_name_leanplum_id;

	[UnityEngine.SerializeField]
	private string m_alert_action_text = "Play!";

	/// <summary>
	/// Hours subtracted from the pack's end; a start plus a 48-hour DefaultDuration with the
	/// default 4 gives a fire time 44 hours after start.
	/// </summary>
	[UnityEngine.SerializeField]
	private int m_fire_hours_before_expiration = 4;

	public override string Name
	{
		get
		{
			OfferPackBase offerPackBase = MonoBehaviourSingleton<OfferPackManager>.Instance.find_offer_pack_by_leanplum_id(m_offer_name_leanplum_id);
			return offerPackBase.Title + " Sale Ending";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			// No current pack, or an inactive one, yields default(DateTime), the earliest possible
			// value.
			if (MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack == null || !MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.IsOfferActive)
			{
				return default(System.DateTime);
			}
			System.DateTime dateTime = MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.StartDate + MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.DefaultDuration;
			return dateTime.Subtract(System.TimeSpan.FromHours(m_fire_hours_before_expiration));
		}
	}

	public override string AlertTypeId
	{
		get
		{
			return Name;
		}
	}

	public override string AlertActionText
	{
		get
		{
			return m_alert_action_text;
		}
	}

	public override string AlertBodyText
	{
		get
		{
			OfferPackBase offerPackBase = MonoBehaviourSingleton<OfferPackManager>.Instance.find_offer_pack_by_leanplum_id(m_offer_name_leanplum_id);
			string text = string.Format("Your {0} expires soon! Get {1} {2}!", offerPackBase.Title, offerPackBase.OfferValueText, offerPackBase.OfferText);
			if (Platforms.IsiOS)
			{
				text = Notification.convert_string_for_ios(text);
			}
			return text;
		}
	}

	public override string AlertTitleText
	{
		get
		{
			return MonoBehaviourSingleton<Main>.Instance.AppName;
		}
	}

	public override string TickerText
	{
		get
		{
			return AlertBodyText;
		}
	}

	public override string IconName
	{
		get
		{
			if (Platforms.IsHaunted)
            {
				return "cdh_status_bar_icon";
			}

			if (Platforms.IsJackpot)
            {
				return "cdc_status_bar_icon";
			}

			return "default_notification_icon";
		}
	}

	public override System.Collections.Hashtable CustomData
	{
		get
		{
			return null;
		}
	}

	public override bool Schedulable
	{
		get
		{
			if (MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack != null && MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.OfferName == ABVariables.get_string(m_offer_name_leanplum_id) && MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.IsOfferActive)
			{
				return FireTime > System.DateTime.Now;
			}
			return false;
		}
	}

	public override string MetricId
	{
		get
		{
			// The ABVariables string for the id plus "Ending", kept apart from the "Start" suffix
			// used by NotificationOfferPackStart.
			return ABVariables.get_string(m_offer_name_leanplum_id) + "Ending";
		}
	}
}
