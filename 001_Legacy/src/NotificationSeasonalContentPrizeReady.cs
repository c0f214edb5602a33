/// <summary>
/// Signals that the next seasonal prize can spawn, timed for SeasonalContentManager's
/// NextSpawnResetDate. The current content's PrizeSpawnText is the body when content exists.
/// Schedulable combines the Active phase, a reset date before the event end and a fire time still
/// in the future.
/// </summary>
public class NotificationSeasonalContentPrizeReady : Notification
{
	private const string SEASONAL_CONTENT_PRIZE_SYSTEM_ID = "SeasonalPrize";

	public override string Name
	{
		get
		{
			return "Seasonal Prize Ready";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			return MonoBehaviourSingleton<SeasonalContentManager>.Instance.NextSpawnResetDate;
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
			// With no current content, a generic line is used in place of PrizeSpawnText.
			string text = ((!(MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent != null)) ? "Seasonal Prize ready to drop!" : MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent.PrizeSpawnText);
			if (Platforms.IsiOS)
			{
				// The iOS conversion applies to whichever text was chosen, the fallback included.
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
			// Requires the Active phase and a spawn reset before the event end, so no
			// reminder points past the event.
			if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentPhase == SeasonalContentManager.SeasonalContentPhase.Active && MonoBehaviourSingleton<SeasonalContentManager>.Instance.NextSpawnResetDate < MonoBehaviourSingleton<SeasonalContentManager>.Instance.EndDate)
			{
				// Even when the reset date precedes the end, a reset already past leaves nothing
				// to schedule.
				return FireTime > System.DateTime.Now;
			}
			return false;
		}
	}

	public override string MetricId
	{
		get
		{
			return "SeasonalPrizeSpawnReady";
		}
	}
}
