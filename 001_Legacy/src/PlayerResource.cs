using System;
using UnityEngine;

/// <summary>
/// A resource that the player can collected slowly over time, or as a reward.
/// This class should not be used for player currency, for example COINS, PREMIUM.
/// </summary>
public class PlayerResource : MonoBehaviour
{
	public static event Action<PlayerResourceType, int, int, PlayerResourceChangeType, string, string> on_player_resource_changed_event;

	private const string AMOUNT_SAVE_KEY = "PlayerResource.{0}.Amount";
	
	[SerializeField]
	private string m_identifier;

	[SerializeField]
	private PlayerResourceType m_player_resource_type;

	[SerializeField]
	private string m_name_singular;
	
	[SerializeField]
	private string m_name_plural;
	
	[SerializeField]
	private int m_default_amount;
	
	public virtual PlayerResourceType PlayerResourceType
	{
		get
		{
			return m_player_resource_type;
		}
	}

	public virtual int Amount
	{
		get
		{
			return m_amount.Value;
		}
		
		protected set
		{
			m_amount.Value = value;
		}
	}
	
	public virtual string NameSingular
	{
		get
		{
			return m_name_singular;
		}
	}
	
	public virtual string NamePlural
	{
		get
		{
			return m_name_plural;
		}
	}

	public string SaveKey
	{
		get
		{
			return string.Format(AMOUNT_SAVE_KEY, m_identifier);
		}
	}

	private NamedValueInt m_amount;
	
	public virtual void init()
	{
		// Registered under the save key, so the key must be unique for each resource identifier.
		m_amount = NamedValueRegistry.Root.set_int(SaveKey, 0);

		Main.on_before_save_event += on_before_save_listener;
		load();
	}
	
	/// <summary>
	/// Check if there is enough quantity. Used to check if we can afford something, or only allow a change to the
	/// quantity if we have enough.
	/// </summary>
	public bool has_amount(int quantity)
	{
		return Amount >= quantity;
	}
	
	public virtual void change_amount(int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (delta == 0)
			return;

		// Cheat changes only apply in debug builds.
		if (!Debug.isDebugBuild && change_type == PlayerResourceChangeType.Debug)
		{
			return;
		}
		
		// There is no lower bound, so callers must check has_amount first or the amount can go
		// below zero.
		Amount += delta;

		if (on_player_resource_changed_event != null)
			on_player_resource_changed_event(this.PlayerResourceType, Amount, delta, change_type, metrics_source, metrics_id);
	}
	
	protected virtual void save()
	{
		SaveSystemHelper.set_int(SaveKey, Amount);
	}

	protected virtual void load()
	{
		// The default amount is used only when nothing has been saved.
		Amount = SaveSystemHelper.get_int(SaveKey, m_default_amount);
	}

	private void on_before_save_listener()
	{
		save();
	}
}
