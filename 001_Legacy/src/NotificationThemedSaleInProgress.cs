/// <summary>
/// Reminds the player that a themed shop sale is running, timed a set number of ABVariables hours
/// after ShopSaleManager's ThemedSaleStartDate. It uses the same enabled-and-still-ahead
/// Schedulable rule as NotificationThemedSaleEnding. It differs in fire time, wording and names.
/// </summary>
public class NotificationThemedSaleInProgress : Notification
{
	public override string Name
	{
		get
		{
			return "Sale In Progress";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			// A sale starting at 9:00 with a 2-hour offset fires at 11:00; once 11:00 has passed,
			// Schedulable returns false.
			return MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleStartDate.AddHours(ABVariables.NOTIFICATION_THEMED_SALES_AFTER_START_HOURS.Value);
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
			// Same placeholders as the ending notice: the display name first, then the shop sale
			// text.
			string text = string.Format("{0} Sale! {1} on all purchases!", MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleDisplayName, MonoBehaviourSingleton<ShopSaleManager>.Instance.ShopSaleText);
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
			if (MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleEnabled)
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
			return "ThemedSaleInProgress";
		}
	}
}
