/*
 * Impulse spawn boost: spawns the next puzzle through PuzzleManager with the ImpulseSpawn spawn
 * type and counts the activation; ItemToSpawn returns the next puzzle prefab, read fresh on each
 * access.
 */
using UnityEngine;

public class ImpulseSpawnPremiumItem : PremiumItem
{
    public const string IDENTIFIER = "ImpulseSpawnPuzzle";

    public override int PremiumCurrencyBaseCost { get { return ABVariables.PREMIUM_CURRENCY_COST_IMPULSE_SPAWN.Value; } }

    public static ItemCollectable ItemToSpawn { get { return MonoBehaviourSingleton<PuzzleManager>.Instance.get_next_puzzle_prefab(); } }

    public override void apply_effects()
    {
        MonoBehaviourSingleton<PuzzleManager>.Instance.spawn_next_puzzle_item(PuzzleManager.PuzzleSpawnType.ImpulseSpawn);
        ActivationsLifetime += 1;
    }
}
