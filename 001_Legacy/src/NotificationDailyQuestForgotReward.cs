/// <summary>
/// Builds a reminder for daily quests that are completed but whose reward is still unclaimed, due
/// 30 seconds after its fire time is read. It shares Name, AlertTypeId and MetricId with
/// NotificationDailyQuestAvailable, but its Schedulable test requires the rewards to be unclaimed.
/// So for one manager state the two Schedulable tests cannot both be true.
/// </summary>
public class NotificationDailyQuestForgotReward : Notification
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
			// Computed from the local clock on every read; reading it at 10:00:00 gives 10:00:30,
			// and a later read gives a later time.
			return System.DateTime.Now.AddSeconds(30.0);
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
			return "Claim Reward!";
		}
	}

	public override string AlertBodyText
	{
		get
		{
			return "Oops! You forgot to claim your Daily Reward";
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
			return MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed;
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
