using UnityEngine;

/// <summary>
/// Which coins a coin burst turns into what: the coin prefab a coin becomes, or null to leave it.
/// </summary>
public interface ICoinBurstEffect
{
	GameObject get_replacement_prefab(Coin coin);
}
