using UnityEngine;
using System.Collections.Generic;
using UnitTest;

/// <summary>
/// Unit Test for BoostManager class
/// </summary>
public class BoostManagerUnitTests : TestCase
{
	#region Public Interface
	/// <summary>
	/// Static function that can be used by other unit tests to generate
	/// a valid BoostManager object using mostly default data
	/// </summary>
	public static void generate_test_object_for_unit_tests()
	{
		// Every boost below is created from this one dictionary, so all nine get Common rarity,
		// and changing the entry here changes them all.
		Dictionary<string, object> common_boost_params = new Dictionary<string, object>();
		// The rarity is passed as the enum value under the field name "m_rarity", so the name has
		// to match the boost field exactly.
		common_boost_params.Add("m_rarity", BoostRarity.Common);

		// Create the instance
		MonoBehaviourSingleton<BoostManager>.create_unit_test_instance(null, null);

		// Create the boosts
		// The boost manager registers itself with each boost as they are parented to the boost
		// manager, so we need to ensure this happens before we initialize the boost manager
		
		TimedBoostBonusMode timed_boost_bonus_mode_common =
			UnityUnitTestHelper.create_unit_test_object<TimedBoostBonusMode>(null, common_boost_params);
		// Each boost is parented under the manager before it is activated, and the manager object
		// itself is only activated at the very end, once all nine boosts are in place.
		timed_boost_bonus_mode_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		timed_boost_bonus_mode_common.gameObject.SetActive(true);

		// The timed boosts all follow the same create, parent, activate pattern. Keep that order
		// for any boost added here.
		TimedBoostMultiplierShakePoints timed_boost_shake_multiplier_common =
			UnityUnitTestHelper.create_unit_test_object<TimedBoostMultiplierShakePoints>(null, common_boost_params);
		timed_boost_shake_multiplier_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		timed_boost_shake_multiplier_common.gameObject.SetActive(true);

		TimedBoostMultiplierCraftingItemSpawnRate timed_boost_crafting_item_multiplier_common =
			UnityUnitTestHelper.create_unit_test_object<TimedBoostMultiplierCraftingItemSpawnRate>(null, common_boost_params);
		timed_boost_crafting_item_multiplier_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		timed_boost_crafting_item_multiplier_common.gameObject.SetActive(true);

		TimedBoostMultiplierCraftingItemRareSpawnWeight timed_boost_crafting_item_weight_multiplier_common =
			UnityUnitTestHelper.create_unit_test_object<TimedBoostMultiplierCraftingItemRareSpawnWeight>(null, common_boost_params);
		timed_boost_crafting_item_weight_multiplier_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		timed_boost_crafting_item_weight_multiplier_common.gameObject.SetActive(true);

		TimedBoostOfflineRegen timed_boost_offline_regen_common =
			UnityUnitTestHelper.create_unit_test_object<TimedBoostOfflineRegen>(null, common_boost_params);
		timed_boost_offline_regen_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		timed_boost_offline_regen_common.gameObject.SetActive(true);

		// The instant boosts use the same shared parameters and the same parent-then-activate
		// order as the timed ones.
		InstantBoostSpeedDozer instant_boost_speed_dozer_common =
			UnityUnitTestHelper.create_unit_test_object<InstantBoostSpeedDozer>(null, common_boost_params);
		instant_boost_speed_dozer_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		instant_boost_speed_dozer_common.gameObject.SetActive(true);

		InstantBoostGiantCoinShower instant_boost_giant_coin_shower_common =
			UnityUnitTestHelper.create_unit_test_object<InstantBoostGiantCoinShower>(null, common_boost_params);
		instant_boost_giant_coin_shower_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		instant_boost_giant_coin_shower_common.gameObject.SetActive(true);

		InstantBoostMegaPushWithCoinWave instant_boost_mega_push_with_coin_wave_common =
			UnityUnitTestHelper.create_unit_test_object<InstantBoostMegaPushWithCoinWave>(null, common_boost_params);
		instant_boost_mega_push_with_coin_wave_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		instant_boost_mega_push_with_coin_wave_common.gameObject.SetActive(true);

		InstantBoostJackpotSequence instant_boost_jackpot_sequence_common =
			UnityUnitTestHelper.create_unit_test_object<InstantBoostJackpotSequence>(null, common_boost_params);
		instant_boost_jackpot_sequence_common.gameObject.transform.parent = MonoBehaviourSingleton<BoostManager>.Instance.gameObject.transform;
		instant_boost_jackpot_sequence_common.gameObject.SetActive(true);

		// Now Activate
		MonoBehaviourSingleton<BoostManager>.Instance.gameObject.SetActive(true);
	}

	/// <summary>
	/// Setup data to be checked by future tests
	/// </summary>
	public override void class_setup()
	{
	}

	/// <summary>
	/// Shutdown the class
	/// </summary>
	public override void class_shutdown()
	{
	}

	/// <summary>
	/// Setup each test
	/// </summary>
	public override void setup()
	{
	}

	/// <summary>
	/// Shutdown each test
	/// </summary>
	public override void shutdown()
	{
	}

	#endregion
}
