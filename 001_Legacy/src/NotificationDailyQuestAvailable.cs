/// <summary>
/// Supplies the daily-quest notification: it fires at DailyQuestManager's ExpiryDate, and its text,
/// title and icon are fixed or read from singletons. It counts as schedulable only once the quests
/// are completed and their rewards claimed. NotificationDailyQuestForgotReward covers the completed
/// but unclaimed case.
/// </summary>
public class NotificationDailyQuestAvailable : Notification
{
	public override string Name
	{
		get
		{
			return "Daily Quests";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			// Read fresh on each access, so the fire time follows whatever expiry date the manager
			// holds at that moment.
			return MonoBehaviourSingleton<DailyQuestManager>.Instance.ExpiryDate;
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
			return "Today's quest is active now!";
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
			return MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed;
		}
	}

	public override string MetricId
	{
		get
		{
			return "DailyQuests";
		}
	}
}
