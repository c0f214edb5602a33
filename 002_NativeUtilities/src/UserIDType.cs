/// <summary>
/// The ids UserIDs keeps for the player.
/// </summary>
public enum UserIDType
{
	UserGUID
}
