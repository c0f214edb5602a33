/// <summary>
/// Announces that one offer pack's sale has started, timed for that pack's NextActivationDate. Name
/// and body text look the pack up by the serialized id each time they are read. The notification is
/// schedulable whenever that date is still in the future.
/// </summary>
public class NotificationOfferPackStart : Notification
{
	[UnityEngine.SerializeField]
	private string m_offer_name_leanplum_id;

	[UnityEngine.SerializeField]
	private string m_alert_action_text = "Play!";

	public override string Name
	{
		get
		{
			return MonoBehaviourSingleton<OfferPackManager>.Instance.find_offer_pack_by_leanplum_id(m_offer_name_leanplum_id).Title + " Sale Started";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			OfferPackBase offerPackBase = MonoBehaviourSingleton<OfferPackManager>.Instance.find_offer_pack_by_leanplum_id(m_offer_name_leanplum_id);
			if (offerPackBase != null)
			{
				return offerPackBase.NextActivationDate;
			}
			// A missing pack gives default(DateTime), which is never later than now, so
			// Schedulable returns false rather than scheduling it.
			return default(System.DateTime);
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
			// {0} is the title, {1} the offer value text and {2} the offer text. A title "Gem
			// Pack" with "50%" and "more" gives "Your Gem Pack is active now! Get 50% more!".
			string text = string.Format("Your {0} is active now! Get {1} {2}!", offerPackBase.Title, offerPackBase.OfferValueText, offerPackBase.OfferText);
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
			return FireTime > System.DateTime.Now;
		}
	}

	public override string MetricId
	{
		get
		{
			return ABVariables.get_string(m_offer_name_leanplum_id) + "Start";
		}
	}
}
