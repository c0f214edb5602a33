using System;
using UnityEngine;

/// <summary>
/// A special coin a new player gets at a set place on the board (the coin nearest the point turns
/// into it).
/// </summary>
[Serializable]
public class FTUECoinSpawn
{
	public Coin Coin;
	public Transform SpawnPoint;
}
