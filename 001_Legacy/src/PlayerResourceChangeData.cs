/*
 * Holds a resource type and a signed amount that Unity can serialize. Arithmetic operators build
 * new instances, and save and load store both fields under two keys derived from one base key. The
 * operators always keep the left operand's type and ignore the right operand's type.
 */
using UnityEngine;

[System.Serializable]
public class PlayerResourceChangeData
{
	[SerializeField]
	PlayerResourceType m_player_resource_type;

	[SerializeField]
	int m_amount = 0;

	#region Constructors
	/// <summary>
	/// Starts from the field defaults, so a missing amount key leaves Amount at 0 after load.
	/// </summary>
	public PlayerResourceChangeData(string save_key)
	{
		load(save_key);
	}

	public PlayerResourceChangeData(PlayerResourceType resource_type, int change_amount)
	{
		PlayerResourceType = resource_type;
		Amount = change_amount;
	}
	#endregion

	#region Properties
	public PlayerResourceType PlayerResourceType { get { return m_player_resource_type; } private set { m_player_resource_type = value; } }

	public int Amount { get { return m_amount; } private set { m_amount = value; } }

	#endregion

	#region Operators
	/// <summary>
	/// Each operator returns a new object and leaves both operands unchanged; integer division by
	/// zero throws DivideByZeroException, and results wrap silently on overflow in C#'s default
	/// unchecked context.
	/// </summary>
	public static PlayerResourceChangeData operator +(PlayerResourceChangeData left_side, int right_side) {	return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount + right_side); }
	public static PlayerResourceChangeData operator +(PlayerResourceChangeData left_side, PlayerResourceChangeData right_side) { return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount + right_side.Amount); }

	public static PlayerResourceChangeData operator -(PlayerResourceChangeData left_side, int right_side) {	return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount - right_side); }
	public static PlayerResourceChangeData operator -(PlayerResourceChangeData left_side, PlayerResourceChangeData right_side) { return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount - right_side.Amount); }

	public static PlayerResourceChangeData operator *(PlayerResourceChangeData left_side, int right_side) {	return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount * right_side); }
	public static PlayerResourceChangeData operator *(PlayerResourceChangeData left_side, PlayerResourceChangeData right_side) { return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount * right_side.Amount); }

	public static PlayerResourceChangeData operator /(PlayerResourceChangeData left_side, int right_side) { return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount / right_side); }
	public static PlayerResourceChangeData operator /(PlayerResourceChangeData left_side, PlayerResourceChangeData right_side) { return new PlayerResourceChangeData(left_side.PlayerResourceType, left_side.Amount / right_side.Amount); }
	#endregion

	#region Save/Load
	/// <summary>
	/// Writes under save_key plus "::Type" and "::Amount", so "bonus" becomes "bonus::Type" and
	/// "bonus::Amount".
	/// </summary>
	public void save(string save_key)
	{
		SaveSystemHelper.set_enum(get_type_save_key(save_key), PlayerResourceType);
		SaveSystemHelper.set_int(get_change_amount_save_key(save_key), Amount);
	}
	
	/// <summary>
	/// A missing type key yields Invalid, while a missing amount key keeps the current Amount.
	/// </summary>
	public void load(string save_key)
	{
		PlayerResourceType = SaveSystemHelper.get_enum(get_type_save_key(save_key), PlayerResourceType.Invalid);
		Amount = SaveSystemHelper.get_int(get_change_amount_save_key(save_key), Amount);
	}

	/// <summary>
	/// Copies the values into this instance rather than sharing the other object.
	/// </summary>
	public void copy(PlayerResourceChangeData other)
	{
		PlayerResourceType = other.PlayerResourceType;
		Amount = other.Amount;
	}

	public string get_type_save_key(string save_key)
	{
		return save_key + "::Type";
	}

	public string get_change_amount_save_key(string save_key)
	{
		return save_key + "::Amount";
	}
	#endregion
}
