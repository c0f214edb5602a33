/// <summary>
/// Times a notification for when regen reaches its limit offline, five seconds after RegenManager's
/// predicted moment. Its body is one serialized template formatted with RegenLimit, re-picked at
/// Awake and on every application resume. It is schedulable only while its ABVariables flag is on
/// and CoinsToMaxRegen is above zero, the reverse of the regen condition in NotificationDay.
/// </summary>
public class NotificationMaxRegen : Notification
{
	[UnityEngine.SerializeField]
	private string[] m_random_alert_body_text;

	private const string NOTIFICATION_NAME = "Max Regen";

	private const string NOTIFICATION_ALERT_ACTION_TEXT = "Play!";

	private const string PARAM_FIRE_TIME = "FireTime";

	private string m_selected_alert_body_text = string.Empty;

	/// <summary>
	/// Padding past the predicted moment; a prediction of 12:00:00 gives a fire time of 12:00:05.
	/// </summary>
	private readonly System.TimeSpan ADDITIONAL_SECONDS_TO_DELAY_FIRE_TIME = System.TimeSpan.FromSeconds(5.0);

	public override string Name
	{
		get
		{
			return NOTIFICATION_NAME;
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			return MonoBehaviourSingleton<RegenManager>.Instance.time_to_max_regen_offline().Add(ADDITIONAL_SECONDS_TO_DELAY_FIRE_TIME);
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
			return NOTIFICATION_ALERT_ACTION_TEXT;
		}
	}

	public override string AlertBodyText
	{
		get
		{
			return m_selected_alert_body_text;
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
			return new System.Collections.Hashtable
			{
				{
					PARAM_FIRE_TIME,
					FireTime.ToString("o")
				}
			};
		}
	}

	public override bool Schedulable
	{
		get
		{
			return ABVariables.NOTIFICATION_REGEN_ENABLED.Value && MonoBehaviourSingleton<RegenManager>.Instance.CoinsToMaxRegen > 0;
		}
	}

	public override string MetricId
	{
		get
		{
			return "MaxRegen";
		}
	}

	private void Awake()
	{
		randomize_alert_variation();
		// The method's optional bool lets it subscribe directly to the resume event, which passes
		// a bool, and also be called with no argument from Awake above.
		SessionManager.OnApplicationResumeEvent += randomize_alert_variation;
	}

	private void randomize_alert_variation(bool unused = false)
	{
		m_selected_alert_body_text = string.Format(m_random_alert_body_text.get_random_entry(), MonoBehaviourSingleton<RegenManager>.Instance.RegenLimit);
	}
}
