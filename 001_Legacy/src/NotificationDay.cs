/// <summary>
/// Fires a notification a configured number of days after startup, with body text picked at random
/// from serialized variations. The variation's reward flag and the fire time are stored in
/// CustomData. process_notification reads the same keys back and grants premium currency when the
/// flag is set and the fire time is at most an hour past. Schedulable joins a per-day ABVariables
/// flag for days 1 to 3 with a regen check that m_should_fire_regardless_of_regen bypasses.
/// </summary>
public class NotificationDay : Notification
{
	[System.Serializable]
	private class NotificationVariationData
	{
		public bool m_does_reward_dozer_dollar;

		public string m_alert_body = string.Empty;
	}

	private const string PARAM_FIRE_TIME = "FireTime";

	private const string PARAM_REWARDS_DOZER_DOLLAR = "rewards_dozer_dollar";

	/// <summary>
	/// Grant window: with a fire time of 9:00, processing at 9:45 is 45 minutes past and grants,
	/// while 10:01 is 61 minutes past and does not.
	/// </summary>
	private static readonly System.TimeSpan TIME_WITHIN_WHICH_TO_REWARD_DOZER_DOLLAR = System.TimeSpan.FromMinutes(60.0);

	[UnityEngine.SerializeField]
	private int m_num_days_from_now = 1;

	[UnityEngine.SerializeField]
	private bool m_should_fire_regardless_of_regen;

	[UnityEngine.SerializeField]
	private NotificationVariationData[] m_random_alert_variations;

	[UnityEngine.SerializeField]
	private string m_metric_id = "Day";

	/// <summary>
	/// Shared by AlertBodyText and CustomData, so the body text and the stored reward flag describe
	/// the same variation until the next re-pick.
	/// </summary>
	private int m_selected_alert_variation_index;

	public override string Name
	{
		get
		{
			return "Day Notification";
		}
	}

	public override System.DateTime FireTime
	{
		get
		{
			return StateScript.StartupTime.AddDays(m_num_days_from_now);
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
			NotificationVariationData notificationVariationData = m_random_alert_variations[m_selected_alert_variation_index];
			// Variations that reward fill {0} with the premium currency's singular name; all
			// others fill it with the app name.
			return (!notificationVariationData.m_does_reward_dozer_dollar) ? string.Format(notificationVariationData.m_alert_body, MonoBehaviourSingleton<Main>.Instance.AppName) : string.Format(notificationVariationData.m_alert_body, MonoBehaviourSingleton<PremiumCurrencyUI>.Instance.PremiumCurrencyNameSingular);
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
			// The round-trip "o" format lets DateTime.TryParse in process_notification read the
			// time back from the stored string.
			return new System.Collections.Hashtable
			{
				{
					PARAM_FIRE_TIME,
					FireTime.ToString("o")
				},
				{
					PARAM_REWARDS_DOZER_DOLLAR,
					m_random_alert_variations[m_selected_alert_variation_index].m_does_reward_dozer_dollar
				}
			};
		}
	}

	public override bool Schedulable
	{
		get
		{
			bool result = true;
			// Day counts other than 1, 2 and 3 have no flag and keep the default of true.
			switch (m_num_days_from_now)
			{
			case 1:
				result = ABVariables.NOTIFICATION_DAY1_ENABLED.Value;
				break;
			case 2:
				result = ABVariables.NOTIFICATION_DAY2_ENABLED.Value;
				break;
			case 3:
				result = ABVariables.NOTIFICATION_DAY3_ENABLED.Value;
				break;
			}
			// Without the bypass, scheduling also needs CoinsToMaxRegen at or below zero.
			if (result && (m_should_fire_regardless_of_regen || MonoBehaviourSingleton<RegenManager>.Instance.CoinsToMaxRegen <= 0))
			{
				return true;
			}
			return false;
		}
	}

	public override string MetricId
	{
		get
		{
			return m_metric_id;
		}
	}

	private void Awake()
	{
		randomize_alert_variation();
		// Each resume re-picks the variation, so the text and reward flag can differ between
		// sessions.
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
	}

	private void on_application_resume_listener(bool new_session)
	{
		randomize_alert_variation();
	}

	private void randomize_alert_variation()
	{
		m_selected_alert_variation_index = m_random_alert_variations.get_random_index();
	}

	public override void process_notification(System.Collections.Hashtable custom_data)
	{
		if (custom_data == null)
		{
			return;
		}

		bool b = false;
		if (custom_data[PARAM_REWARDS_DOZER_DOLLAR] is bool)
		{
			b = (bool)custom_data[PARAM_REWARDS_DOZER_DOLLAR];
		}

		string text = custom_data[PARAM_FIRE_TIME] as string;
		if (string.IsNullOrEmpty(text))
		{
			return;
		}

		System.DateTime result;
		if (!System.DateTime.TryParse(text, out result))
		{
			return;
		}

		// A fire time still in the future gives a negative span, which also passes the one-hour
		// check.
		System.TimeSpan timeSpan = System.DateTime.Now - result;
		if (timeSpan <= TIME_WITHIN_WHICH_TO_REWARD_DOZER_DOLLAR && b)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, ABVariables.DOZER_DOLLAR_EARN_NOTIFICATIONS.Value, PlayerResourceChangeType.Notification, Name, MetricId);
		}

		base.process_notification(custom_data);
	}
}
