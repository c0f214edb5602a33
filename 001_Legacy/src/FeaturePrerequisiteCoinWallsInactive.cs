/*
 * Met unless coin wall rules are on and the current machine's coin wall is not fully lowered.
 */
using UnityEngine;

public class FeaturePrerequisiteCoinWallsInactive : FeaturePrerequisite
{
	public override bool IsMet
	{
		get
		{
			if (ABVariables.GAME_BALANCE_COIN_WALL_RULES.Value && MachineProxy.CurrentMachine.get_coin_wall_status() != CoinWall.WallState.FullyLowered)
			{
				return false;
			}
			return true;
		}
	}
}
