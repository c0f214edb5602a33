/// <summary>
/// Offers a free spin-wheel notice, schedulable while the wheel is unlocked and its video reset
/// date is still ahead. Its fire time is the later of the wheel's video reset and
/// IncentiveManager's global video limit reset, so it waits for both.
/// </summary>
public class NotificationSpinWheel : Notification
{
	public override string Name
	{
		get
		{
			return "Spin Wheel";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			System.DateTime videoResetDate = MonoBehaviourSingleton<SpinWheelManager>.Instance.VideoResetDate;
			System.DateTime globalVideoLimitResetDate = MonoBehaviourSingleton<IncentiveManager>.Instance.GlobalVideoLimitResetDate;
			// Ties return the global date, which is equal anyway; a wheel reset at 14:00 and a
			// global reset at 16:00 give 16:00.
			if (videoResetDate <= globalVideoLimitResetDate)
			{
				return globalVideoLimitResetDate;
			}
			return videoResetDate;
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
			return "Free fortune spin available!";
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
			if (MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked)
			{
				// Only the wheel's own reset date is checked here; the global date shapes the fire
				// time alone.
				return MonoBehaviourSingleton<SpinWheelManager>.Instance.VideoResetDate > System.DateTime.Now;
			}
			return false;
		}
	}

	public override string MetricId
	{
		get
		{
			return "SpinWheel";
		}
	}
}
