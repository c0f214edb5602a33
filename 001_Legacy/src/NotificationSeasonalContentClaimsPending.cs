/// <summary>
/// Reminds the player that a seasonal event has ended and prizes await claiming, due a configurable
/// number of seconds after its fire time is read. It applies only in the Claim phase with current
/// content that has a claimable reward. It also needs the reminder to land more than
/// m_minimum_seconds_before_claim_end before the claim window closes.
/// </summary>
public class NotificationSeasonalContentClaimsPending : Notification
{
	[UnityEngine.SerializeField]
	private int m_minimum_seconds_before_claim_end = 300;

	[UnityEngine.SerializeField]
	private int m_seconds_to_fire = 30;

	public override string Name
	{
		get
		{
			return "Seasonal Event Claim Reminder";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			return System.DateTime.Now.AddSeconds(m_seconds_to_fire);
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
			return "Play!";
		}
	}

	public override string AlertBodyText
	{
		get
		{
			// Without current content the body falls back to a generic line; otherwise the
			// content's HolidayName fills {0}.
			string text = ((!(MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent != null)) ? "Event is Over! Claim Prizes Now!" : string.Format("{0} is Over! Claim Prizes Now!", MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent.HolidayName));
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
			if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentPhase == SeasonalContentManager.SeasonalContentPhase.Claim)
			{
				SeasonalContentBase currentSeasonalContent = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent;
				if (currentSeasonalContent != null && currentSeasonalContent.HasClaimableReward)
				{
					// With the defaults, reading at 12:00:00 gives a fire time of 12:00:30. Adding
					// 300 seconds gives 12:05:30, which must fall strictly before ClaimEndDate.
					return FireTime.AddSeconds(m_minimum_seconds_before_claim_end) < MonoBehaviourSingleton<SeasonalContentManager>.Instance.ClaimEndDate;
				}
			}
			return false;
		}
	}

	public override string MetricId
	{
		get
		{
			return "SeasonalContentClaimReminder";
		}
	}
}
