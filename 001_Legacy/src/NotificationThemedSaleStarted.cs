/// <summary>
/// Describes a local notification announcing that a themed shop sale has begun, taking its fire
/// time, sale name and discount text from the ShopSaleManager singleton. It can be scheduled only
/// while the themed sale is enabled and its start lies in the future. The body text is rebuilt on
/// each read, passed through Notification.convert_string_for_ios on iOS, and reused as the ticker
/// text.
/// </summary>
public class NotificationThemedSaleStarted : Notification
{
	public NotificationThemedSaleStarted()
	{
	}

	public override string Name
	{
		get
		{
			return "Sale Started";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			return MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleStartDate;
		}
	}

	public override string AlertTypeId
	{
		get
		{
			return this.Name;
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
			string text = string.Format("{0} sale has started! {1} on all purchases!", MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleDisplayName, MonoBehaviourSingleton<ShopSaleManager>.Instance.ShopSaleText);
			if (Platforms.IsiOS)
			{
				return Notification.convert_string_for_ios(text);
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
			return this.AlertBodyText;
		}
	}

	public override string IconName
	{
		get
		{
			string result;
			// Haunted is checked before Jackpot, so a build where both flags are true gets the cdh
			// icon.
			if (Platforms.IsHaunted)
			{
				result = "cdh_status_bar_icon";
			}
			else if (Platforms.IsJackpot)
			{
				result = "cdc_status_bar_icon";
			}
			else
			{
				result = "default_notification_icon";
			}
			return result;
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
			return MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleEnabled && this.FireTime > System.DateTime.Now;
		}
	}

	public override string MetricId
	{
		get
		{
			return "ThemedSaleStart";
		}
	}
}
