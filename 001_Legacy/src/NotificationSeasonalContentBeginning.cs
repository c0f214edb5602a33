/// <summary>
/// Announces a seasonal event, timed for SeasonalContentManager's StartDate, with fixed body text
/// that is converted on iOS. It is schedulable only for players whose current level has reached the
/// ABVariables unlock level, and only while the start date is still ahead.
/// </summary>
public class NotificationSeasonalContentBeginning : Notification
{
	public override string Name
	{
		get
		{
			return "Seasonal Event Starting";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			return MonoBehaviourSingleton<SeasonalContentManager>.Instance.StartDate;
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
			string text = "New Seasonal Event Begun! Get Limited Time Prizes Now!";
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
			// The level gate is inclusive: with an unlock level of 10, a player at level 10
			// qualifies and one at level 9 does not.
			if (ABVariables.SEASONAL_CONTENT_UNLOCK_LEVEL.Value <= MonoBehaviourSingleton<Progression>.Instance.CurrentLevel)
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
			return "SeasonalEventBeginning";
		}
	}
}
