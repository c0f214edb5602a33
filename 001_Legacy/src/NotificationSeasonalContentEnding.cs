/// <summary>
/// Warns that the current seasonal event is about to end, timed a set number of hours before
/// SeasonalContentManager's EndDate. It is schedulable only during the Active phase and only while
/// that fire time is still ahead.
/// </summary>
public class NotificationSeasonalContentEnding : Notification
{
	public override string Name
	{
		get
		{
			return "Seasonal Event Ending";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			// The lead time comes from an ABVariables value; an end of 20:00 with 6 hours gives a
			// fire time of 14:00.
			return MonoBehaviourSingleton<SeasonalContentManager>.Instance.EndDate.Subtract(System.TimeSpan.FromHours(ABVariables.NOTIFICATION_SEASONAL_CONTENT_BEFORE_EXPIRATION_HOURS.Value));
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
			string text = "Event Almost Over! Get Limited Time Prizes before they're gone!";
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
			if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentPhase == SeasonalContentManager.SeasonalContentPhase.Active)
			{
				// Once now passes the fire time, the warning is no longer schedulable, even though
				// the phase is still Active.
				return FireTime > System.DateTime.Now;
			}
			return false;
		}
	}

	public override string MetricId
	{
		get
		{
			return "SeasonalContentEnding";
		}
	}
}
