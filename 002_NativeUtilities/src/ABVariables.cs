/*
 * Holds the game's tunable settings as static ABVariable objects. Each object is built from a
 * dotted key string and a default value. String constants and format patterns alongside them
 * rebuild those keys at run time. Static field initializers create the objects before any static
 * field is first read, and initialize() is a guarded entry point that forces this to happen. Game
 * code either reads a field's Value directly or looks a setting up by key through the get_*
 * helpers, which call ABVariableBase.find and return a caller-supplied fallback when the key is
 * missing or holds another type. get_slot_spin_cost and the two impulse properties turn selected
 * variables into ready answers.
 */
using System;
using UnityEngine;

/// <summary>
/// Every member is static or const, so the class serves as a namespace for settings. Field
/// initializers run top to bottom in declaration order. That order matters only for the few static
/// readonly strings used as defaults further down; const values are fixed at compile time and can
/// sit anywhere.
/// </summary>
public class ABVariables
{
	//////// KEYS

	// Interstitial Variables
	public const string INTERSTITIAL_VARIABLE_STRING_FORMAT = "InterstitialValues.{0}.{1}";
	/// <summary>
	/// Suffix for the per-placement cooldown key:
	/// string.Format(INTERSTITIAL_VARIABLE_STRING_FORMAT, "LaunchInterstitial", COOLDOWN_KEY) gives
	/// "InterstitialValues.LaunchInterstitial.Cooldown", the exact key of
	/// INTERSTITIAL_LAUNCH_COOLDOWN, so a lookup built that way reaches that variable.
	/// </summary>
	public const string COOLDOWN_KEY = "Cooldown";
	/// <summary>
	/// The new-user and updating-user suffixes here and on the following three constants pair with
	/// the seven placement blocks below. Each of those blocks declares all four under its own
	/// placement name, so the format above resolves for any of them.
	/// </summary>
	public const string NEW_USER_COOLDOWN_KEY = "NewUserCooldown";
	public const string UPDATING_USER_COOLDOWN_KEY = "UpdatingUserCooldown";
	public const string NEW_USER_COOLDOWN_COINS_KEY = "NewUserCooldownCoins";
	public const string UPDATING_USER_COOLDOWN_COINS_KEY = "UpdatingUserCooldownCoins";
	/// <summary>
	/// Holds "InternalWaterfall", the last key segment of the per-placement ABVariableArrayString
	/// variables. Unlike the cooldown suffixes, it resolves to a string array, so a lookup built
	/// from it goes through get_string_array, not get_float.
	/// </summary>
	public const string INTERNAL_WATERALL_KEY = "InternalWaterfall";
	/// <summary>
	/// Only the idle placement declares an "IdleDisplayTime" key. Formatting this suffix with any
	/// other placement name finds nothing, and the get_* helper returns its fallback.
	/// </summary>
	public const string IDLE_TIME_KEY = "IdleDisplayTime";
	/// <summary>
	/// These two suffixes name the per-placement enable switches, which are declared as
	/// ABVariableFloat, not ABVariableBool. get_bool on such a key returns its fallback because the
	/// as-cast fails, so these keys are read with get_float.
	/// </summary>
	public const string GLOBAL_COOLDOWN_ENABLED = "GlobalCoolDownEnabled";
	public const string GLOBAL_FREQUENCY_CAP_ENABLED = "GlobalFrequencyCapEnabled";

	// Slot Spins costs
	private const string SLOT_SPINS_TIER_1_KEY = "SlotSpinsTier1";
	/// <summary>
	/// Private: only get_slot_spin_cost compares against these three ids. The strings match the
	/// last segment of the PremiumCurrency.Cost.SlotSpins keys further down, e.g. "SlotSpinsTier2"
	/// and "PremiumCurrency.Cost.SlotSpins.SlotSpinsTier2".
	/// </summary>
	private const string SLOT_SPINS_TIER_2_KEY = "SlotSpinsTier2";
	private const string SLOT_SPINS_TIER_3_KEY = "SlotSpinsTier3";

	// Theme unlocking keys
	public const string PRIZE_CLAW_TWO_KEY = "PrizeClawTwo";
	public const string BOA_KEY = "BoA";
	public const string SLOTOMANIA_KEY = "Slotomania";
	public const string CAESAR_SLOT_KEY = "CaesarSlot";
	public const string IPHONE_KEY = "IPhone";
	public const string IPAD_KEY = "IPad";

	// Jackpot Game Keys
	public const string COIN_DOZER_VANILLA_KEY = "CoinDozerVanilla";
	public const string COIN_DOZER_JACKPOT_KEY = "CoinDozerJackpot";
	public const string COIN_DOZER_PIRATES_KEY = "CoinDozerPirates";
	public const string COIN_DOZER_HAUNTED_KEY = "CoinDozerHaunted";
	public const string TAP_2_RICHES_KEY = "Taps2Riches";

	// Coin Weights Keys
	public const string COIN_WEIGHTS_KEY = "CoinWeights";
	/// <summary>
	/// The coin-weight variables below are keyed "CoinWeights.&lt;coin&gt;.Initial" or
	/// "CoinWeights.&lt;coin&gt;.Max". COIN_WEIGHTS_KEY together with INITIAL_KEY or MAX_KEY fills
	/// COIN_WEIGHT_STRING_FORMAT to rebuild those keys.
	/// </summary>
	public const string CHIP_WEIGHTS_KEY = "ChipWeights";
	public const string INITIAL_KEY = "Initial";
	public const string MAX_KEY = "Max";

	// ScratchOff
	public const string SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS_KEY = "ScratchOff.OutcomeTable.";
	/// <summary>
	/// Like the outcome-table prefix before it, each of these prefixes ends in a dot so a suffix
	/// can be appended directly: "ScratchOff.OutcomeTable." + "Lucky" gives the key of the third
	/// entry in SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS.
	/// </summary>
	public const string SCRATCH_OFF_INITIAL_COIN_REWARD_VALUE_KEY = "ScratchOff.Tutorial.CoinReward.";
	public const string SCRATCH_OFF_INITIAL_REWARD_VALUES_KEY = "ScratchOff.Tutorial.Rewards.";
	public const string SCRATCH_OFF_CHEST_NUM_REWARDS_KEY = "ScratchOff.ChestNumRewards.";
	public const string SCRATCH_OFF_REWARD_WEIGHTS_KEY = "ScratchOff.PrizeWeights.";

	// FTUE Special Coin Script default
	public const string FTUE_SPECIAL_COIN_SCRIPT_DEFAULT = "Teal,0.00,-1.9,Red,-0.25,-1.00,ChipStack3,0.00,0.00,ChipSlots,-0.85,-1.00,ChipStack2,0.00,-1.00,Blue,0.25,-1.00,Gem,0.00,0.30,ChipStack4,-0.25,-0.50,Red,0.25,-1.90,Blue,0.00,-1.00,ChipStack4,0.25,-0.50,ChipStack2,-0.75,-0.25,ChipSlots,0.50,-0.29,Teal,-0.65,-0.29,Gem,0.65,0.00,Red,0.75,-.20,ChipStack2,-0.75,-1.50,ChipStack2,0.65,-1.75,ChipStack3,0.25,-0.29,ChipStack2,-0.50,-0.50";
	// FTUE Prize Script default
	public const string FTUE_PRIZE_SCRIPT_DEFAULT = "Purse.Purple,Jet.Blue,Purse.Green,RingBox.White,Purse.Blue,Purse.White,DollarBrooch.Green,ClassicCar.Purple";

	// Tapjoy AB Tests
	private const int DOZER_DOLLAR_EARNED_MULTIPLIER_DEFAULT = 4;
	/// <summary>
	/// This default is typed float while its three neighbours are int. That mirrors
	/// DOZER_DOLLAR_COST_MULTIPLIER, the only ABVariableFloat among the three multiplier variables.
	/// </summary>
	private const float DOZER_DOLLAR_COST_MULTIPLIER_DEFAULT = 4;
	private const int DOZER_DOLLAR_BOUGHT_MULTIPLIER_DEFAULT = 4;
	/// <summary>
	/// Feeds the reward-amount variable in the premium currency section. Being const, it can be
	/// read there even though the two are declared far apart.
	/// </summary>
	private const int TAPJOY_REWARD_AMOUNT_DEFAULT = 10;
	/// <summary>
	/// Default for the uncommon reward threshold variable. At 375 it sits below the 900 given to
	/// the rare threshold variable, and both variables pass 1 as third argument.
	/// </summary>
	private const int TAPJOY_UNCOMMON_REWARD_THRESHOLD_DEFAULT = 375;

	/// <summary>
	/// Store product id defaults for the primary currency shop tiers. Being const, they are baked
	/// into each ABVariableString at compile time, so their position relative to those variables
	/// does not matter.
	/// </summary>
	private const string PRIMARY_CURRENCY_TIER_1_PRODUCT_ID_DEFAULT = "currency.coin.variant.one";
	private const string PRIMARY_CURRENCY_TIER_2_PRODUCT_ID_DEFAULT = "currency.coin.variant.two";
	private const string PRIMARY_CURRENCY_TIER_3_PRODUCT_ID_DEFAULT = "currency.coin.variant.three";
	/// <summary>
	/// Sale ids are separate products from the regular ids above. They feed the
	/// Tier&lt;n&gt;.SaleProductID keys, which pair with the doubled SaleValue amounts of each
	/// tier.
	/// </summary>
	private const string PRIMARY_CURRENCY_TIER_1_SALE_PRODUCT_ID_DEFAULT = "currency.coin.sale.one";
	private const string PRIMARY_CURRENCY_TIER_2_SALE_PRODUCT_ID_DEFAULT = "currency.coin.sale.two";
	private const string PRIMARY_CURRENCY_TIER_3_SALE_PRODUCT_ID_DEFAULT = "currency.coin.sale.three";

	/// <summary>
	/// Regular premium ids follow the "currency.dozerdollar.variant" pattern, while the sale ids
	/// after them use "currency.premium.sale". The two families share no prefix beyond "currency.".
	/// </summary>
	private const string PREMIUM_CURRENCY_TIER_1_PRODUCT_ID_DEFAULT = "currency.dozerdollar.variant.one";
	private const string PREMIUM_CURRENCY_TIER_2_PRODUCT_ID_DEFAULT = "currency.dozerdollar.variant.two";
	private const string PREMIUM_CURRENCY_TIER_3_PRODUCT_ID_DEFAULT = "currency.dozerdollar.variant.three";
	private const string PREMIUM_CURRENCY_TIER_1_SALE_PRODUCT_ID_DEFAULT = "currency.premium.sale.one";
	private const string PREMIUM_CURRENCY_TIER_2_SALE_PRODUCT_ID_DEFAULT = "currency.premium.sale.two";
	private const string PREMIUM_CURRENCY_TIER_3_SALE_PRODUCT_ID_DEFAULT = "currency.premium.sale.three";

	/// <summary>
	/// Each sale value is exactly twice its regular value: 5 to 10, 30 to 60, 100 to 200. The
	/// primary tiers further down have the same ratio (50 to 100, 300 to 600, 750 to 1500), and it
	/// matches the "100% EXTRA" default sale text.
	/// </summary>
	private const int PREMIUM_CURRENCY_TIER_1_VALUE_DEFAULT = 5;
	private const int PREMIUM_CURRENCY_TIER_2_VALUE_DEFAULT = 30;
	private const int PREMIUM_CURRENCY_TIER_3_VALUE_DEFAULT = 100;
	private const int PREMIUM_CURRENCY_TIER_1_SALE_VALUE_DEFAULT = 10;
	private const int PREMIUM_CURRENCY_TIER_2_SALE_VALUE_DEFAULT = 60;
	private const int PREMIUM_CURRENCY_TIER_3_SALE_VALUE_DEFAULT = 200;

	/// <summary>
	/// Two discount levels per tier; each id feeds a
	/// Shop.PrimaryCurrency.Tier&lt;n&gt;.Discount&lt;k&gt;ProductID variable. Discount 1 and
	/// Discount 2 line up by number with the SHOP_DISCOUNT_1_OFFER_TEXT and
	/// SHOP_DISCOUNT_2_OFFER_TEXT variables.
	/// </summary>
	private const string PRIMARY_CURRENCY_TIER_1_DISCOUNT_1_PRODUCT_ID_DEFAULT = "currency.primary.d20.p0.8";
	private const string PRIMARY_CURRENCY_TIER_2_DISCOUNT_1_PRODUCT_ID_DEFAULT = "currency.primary.d20.p4";
	private const string PRIMARY_CURRENCY_TIER_3_DISCOUNT_1_PRODUCT_ID_DEFAULT = "currency.primary.d20.p8";
	private const string PRIMARY_CURRENCY_TIER_1_DISCOUNT_2_PRODUCT_ID_DEFAULT = "currency.primary.d40.p0.6";
	private const string PRIMARY_CURRENCY_TIER_2_DISCOUNT_2_PRODUCT_ID_DEFAULT = "currency.primary.d40.p3";
	private const string PRIMARY_CURRENCY_TIER_3_DISCOUNT_2_PRODUCT_ID_DEFAULT = "currency.primary.d40.p6";

	/// <summary>
	/// Premium counterparts of the discount ids above, wired the same way into the
	/// Shop.PremiumCurrency tier keys.
	/// </summary>
	private const string PREMIUM_CURRENCY_TIER_1_DISCOUNT_1_PRODUCT_ID_DEFAULT = "currency.premium.d20.p1.6";
	private const string PREMIUM_CURRENCY_TIER_2_DISCOUNT_1_PRODUCT_ID_DEFAULT = "currency.premium.d20.p8";
	private const string PREMIUM_CURRENCY_TIER_3_DISCOUNT_1_PRODUCT_ID_DEFAULT = "currency.premium.d20.p16";
	private const string PREMIUM_CURRENCY_TIER_1_DISCOUNT_2_PRODUCT_ID_DEFAULT = "currency.premium.d40.p1.2";
	private const string PREMIUM_CURRENCY_TIER_2_DISCOUNT_2_PRODUCT_ID_DEFAULT = "currency.premium.d40.p6";
	private const string PREMIUM_CURRENCY_TIER_3_DISCOUNT_2_PRODUCT_ID_DEFAULT = "currency.premium.d40.p12";

	/// <summary>
	/// Filled as (COIN_WEIGHTS_KEY, coin name, INITIAL_KEY or MAX_KEY): "CoinWeights", "Dollar",
	/// "Max" gives "CoinWeights.Dollar.Max", whose variable defaults to 50.
	/// </summary>
	public const string COIN_WEIGHT_STRING_FORMAT = "{0}.{1}.{2}";

	/// <summary>
	/// Default, lower and upper values for the physics step, passed together as the last three
	/// arguments of FIXED_DELTA_TIME. The default 0.027 lies between 0.021 and 0.029, so the three
	/// values are consistent with one another.
	/// </summary>
	private const float FIXED_DELTA_TIME_DEFAULT = 0.027f;
	private const float FIXED_DELTA_TIME_MIN = 0.021f;
	private const float FIXED_DELTA_TIME_MAX = 0.029f;

	// Mystery Box
	public const string MYSTERY_BOX_WEIGHTS_STRING_FORMAT = "MysteryBox.Weights.{0}";
	/// <summary>
	/// Both mystery box formats take the reward name as {0}: "MysteryBox.Amounts.{0}" with
	/// "CraftingKeys" gives the key of MYSTERY_BOX_AMOUNTS_CRAFTING_KEYS. The wheel entries use
	/// "WheelTokens" in their keys although their field names say WHEEL_SPINS, so a lookup must
	/// pass the key's spelling.
	/// </summary>
	public const string MYSTERY_BOX_AMOUNTS_STRING_FORMAT = "MysteryBox.Amounts.{0}";

	// Spin Wheel
	public const string SPIN_WHEEL_REWARD_TYPE_FORMAT = "FortuneWheel.Rewards.{0}.Type";
	/// <summary>
	/// With {0} set to a section label such as "Section07", these formats rebuild the Type, Value
	/// and Weight keys of the twelve fortune wheel sections below. Labels run Section00 to
	/// Section11 with two digits, so "Section7" finds nothing.
	/// </summary>
	public const string SPIN_WHEEL_REWARD_VALUE_FORMAT = "FortuneWheel.Rewards.{0}.Value";
	public const string SPIN_WHEEL_REWARD_WEIGHT_FORMAT = "FortuneWheel.Rewards.{0}.Weight";

	//////// JACKPOT GAME


	public static readonly ABVariableInt CHIP_STACK_WEIGHT_2 = new ABVariableInt("Jackpot.ChipStackWeights.Stack2", 10, 0);
	/// <summary>
	/// Chip stack weights: with defaults Stack2 carries 10 while Stack3 and Stack4 carry 0, so
	/// Stack2 holds the whole weight until an override raises the others. All three pass 0 as third
	/// argument.
	/// </summary>
	public static readonly ABVariableInt CHIP_STACK_WEIGHT_3 = new ABVariableInt("Jackpot.ChipStackWeights.Stack3", 0,0);
	public static readonly ABVariableInt CHIP_STACK_WEIGHT_4 = new ABVariableInt("Jackpot.ChipStackWeights.Stack4", 0,0);

	/// <summary>
	/// Each symbol has a weight and one payout: primary currency for GoldBar, Clover, Plum and
	/// Horseshoe. Within this group the payout rises as the weight falls: Plum 75.999 pays 10,
	/// Clover 46.971 pays 15, GoldBar 17.942 pays 25, Horseshoe 6.854 pays 35. With defaults, the
	/// eight symbol weights here sum to 194.739.
	/// </summary>
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_GOLD_BAR_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.GoldBar.DefaultWeight", 17.942f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_GOLD_BAR_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.GoldBar.PrimaryCurrency", 25);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_CLOVER_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Clover.DefaultWeight", 46.971f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_CLOVER_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Clover.PrimaryCurrency", 15);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_PLUM_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Plum.DefaultWeight", 75.999f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_PLUM_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Plum.PrimaryCurrency", 10);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_HORSE_SHOE_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Horseshoe.DefaultWeight", 6.854f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_HORSE_SHOE_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Horseshoe.PrimaryCurrency", 35);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_CHERRY_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Cherry.DefaultWeight", 29.030f);
	/// <summary>
	/// Premium-paying symbols follow the same pattern: Cherry 29.030 pays 4, Bell 11.089 pays 6,
	/// Seven 4.236 pays 8, Diamond 2.618 pays 10.
	/// </summary>
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_CHERRY_PREMIUM_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Cherry.PremiumCurrency", 4);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_BELL_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Bell.DefaultWeight", 11.089f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_BELL_PREMIUM_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Bell.PremiumCurrency", 6);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_SEVEN_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Seven.DefaultWeight", 4.236f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_SEVEN_PREMIUM_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Seven.PremiumCurrency", 8);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_DIAMOND_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.Diamond.DefaultWeight", 2.618f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_DIAMOND_PREMIUM_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.Diamond.PremiumCurrency", 10);

	/// <summary>
	/// These three weights sum to 323.543 with defaults. DalraTec3 at 1.618 is about 0.5% of that,
	/// and it carries both a primary and a premium payout.
	/// </summary>
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_DALRATEC_1_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.DalraTec1.DefaultWeight", 198.959f);
	/// <summary>
	/// DalraTec1 has the heaviest slot weight in the class at 198.959 and the smallest primary
	/// payout, 4. It continues the heavier-pays-less pattern of the symbols above, with DalraTec2
	/// at 122.966 paying 6.
	/// </summary>
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_DALRATEC_1_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.DalraTec1.PrimaryCurrency", 4);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_DALRATEC_2_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.DalraTec2.DefaultWeight", 122.966f);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_DALRATEC_2_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.DalraTec2.PrimaryCurrency", 6);
	public static readonly ABVariableFloat SLOT_MACHINE_PAYOUT_DALRATEC_3_DEFAULT_WEIGHT = new ABVariableFloat("Jackpot.SlotMachine.Payouts.DalraTec3.DefaultWeight", 1.618f);
	/// <summary>
	/// The 100000 defaults, in both currencies, are over 2800 times the largest other primary
	/// payout (35). They are also 10000 times the largest other premium payout (10).
	/// </summary>
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_DALRATEC_3_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.DalraTec3.PrimaryCurrency", 100000);
	public static readonly ABVariableInt SLOT_MACHINE_PAYOUT_DALRATEC_3_PREMIUM_CURRENCY = new ABVariableInt("Jackpot.SlotMachine.Payouts.DalraTec3.PremiumCurrency", 100000);

	public static readonly ABVariableInt SLOT_MACHINE_FREE_SPINS_POINTS_MAX = new ABVariableInt("Jackpot.SlotMachine.FreeSpinsPointsMax", 10);
	/// <summary>
	/// The four free-spin icon weights 1, 47, 47 and 5 sum to 100. Each default therefore reads
	/// directly as a percent share, e.g. the One entry at 47%.
	/// </summary>
	public static readonly ABVariableFloat SLOT_MACHINE_FREE_SPINS_ICON_WEIGHT_ZERO = new ABVariableFloat("Jackpot.SlotMachine.FreeSpinsIconWeights.Zero", 1f);
	public static readonly ABVariableFloat SLOT_MACHINE_FREE_SPINS_ICON_WEIGHT_ONE = new ABVariableFloat("Jackpot.SlotMachine.FreeSpinsIconWeights.One", 47f);
	public static readonly ABVariableFloat SLOT_MACHINE_FREE_SPINS_ICON_WEIGHT_TWO = new ABVariableFloat("Jackpot.SlotMachine.FreeSpinsIconWeights.Two", 47f);
	public static readonly ABVariableFloat SLOT_MACHINE_FREE_SPINS_ICON_WEIGHT_THREE = new ABVariableFloat("Jackpot.SlotMachine.FreeSpinsIconWeights.Three", 5f);

	/// <summary>
	/// Win UX levels ascend 0, 10, 20, 30 from Default to Big, Super and Mega. The last field is
	/// named META, but its key ends in "Mega", and a lookup by key needs the key's spelling.
	/// </summary>
	public static readonly ABVariableInt SLOT_MACHINE_WIN_UX_DEFAULT = new ABVariableInt("Jackpot.SlotMachine.WinUX.Default", 0);
	public static readonly ABVariableInt SLOT_MACHINE_WIN_UX_BIG = new ABVariableInt("Jackpot.SlotMachine.WinUX.Big", 10);
	public static readonly ABVariableInt SLOT_MACHINE_WIN_UX_SUPER = new ABVariableInt("Jackpot.SlotMachine.WinUX.Super", 20);
	public static readonly ABVariableInt SLOT_MACHINE_WIN_UX_META = new ABVariableInt("Jackpot.SlotMachine.WinUX.Mega", 30);

	/// <summary>
	/// Keyed "DesiredWinValueAverage" although the field name says PERCENTAGE; its default is 10 as
	/// a float.
	/// </summary>
	public static readonly ABVariableFloat SLOT_MACHINE_DESIRED_WIN_VALUE_PERCENTAGE = new ABVariableFloat("Jackpot.SlotMachine.DesiredWinValueAverage", 10);
	/// <summary>
	/// Declared as ABVariableInt, so get_int reads this key, while get_float on the same key
	/// returns its fallback.
	/// </summary>
	public static readonly ABVariableInt SLOT_MACHINE_RECALIBRATION_FREQUENCY = new ABVariableInt("Jackpot.SlotMachine.RecalibrationFrequency", 10);
	/// <summary>
	/// Letter cooldowns are declared in J-A-C-K-P-O-T order. They rise by one from 10 to 15 across
	/// the first six letters, then jump to 25 for T. All seven pass 1 as third argument.
	/// </summary>
	public static readonly ABVariableInt JACKPOT_LETTER_J_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.J", 10, 1);
	public static readonly ABVariableInt JACKPOT_LETTER_A_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.A", 11, 1);
	public static readonly ABVariableInt JACKPOT_LETTER_C_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.C", 12, 1);
	public static readonly ABVariableInt JACKPOT_LETTER_K_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.K", 13, 1);
	public static readonly ABVariableInt JACKPOT_LETTER_P_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.P", 14, 1);
	public static readonly ABVariableInt JACKPOT_LETTER_O_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.O", 15, 1);
	public static readonly ABVariableInt JACKPOT_LETTER_T_SPAWN_COOLDOWN = new ABVariableInt("Jackpot.LettersCooldown.T", 25, 1);
	/// <summary>
	/// The die reward defaults to 6 primary currency, with the same third argument 1 as the letter
	/// cooldowns.
	/// </summary>
	public static readonly ABVariableInt JACKPOT_DIE_REWARD_PRIMARY_CURRENCY = new ABVariableInt("Jackpot.Die.RewardPrimaryCurrency", 6, 1);

	//////// SCRATCH OFF

	public static readonly ABVariableInt SCRATCH_OFF_UNLOCK_LEVEL = new ABVariableInt("ScratchOff.UnlockLevel", 0);

	/// <summary>
	/// One scratch-off coin per field by default, third argument 0.
	/// </summary>
	public static readonly ABVariableInt SCRATCH_OFF_COIN_LIMIT = new ABVariableInt("ScratchOff.ScratchOffCoin.FieldLimit", 1, 0);

	/// <summary>
	/// Default 6 with third argument 1.
	/// </summary>
	public static readonly ABVariableInt SCRATCH_OFF_DOUBLE_POINTS_COSTS = new ABVariableInt("ScratchOff.DoublePointsCost", 6, 1);

	/// <summary>
	/// Outcome weights 10, 7 and 3 sum to 20, so with defaults Standard, NearMiss and Lucky hold
	/// 50%, 35% and 15% of that total. Index order Standard, NearMiss, Lucky is set by declaration.
	/// The key suffixes are the same spellings used in SCRATCH_OFF_INITIAL_SCORE_VALUES.
	/// </summary>
	public static readonly ABVariableFloat[] SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS = new ABVariableFloat[]
	{
		new ABVariableFloat("ScratchOff.OutcomeTable.Standard", 10f, 0),
		new ABVariableFloat("ScratchOff.OutcomeTable.NearMiss", 7, 0),
		new ABVariableFloat("ScratchOff.OutcomeTable.Lucky", 3, 0)
	};

	/// <summary>
	/// Nine weights summing to 30 with defaults. The run 6, 4, 3 appears twice before tapering to
	/// 2, 1, 1, so elements 0 and 3 are the largest at 6 of 30, or 20% each.
	/// </summary>
	public static readonly ABVariableArrayFloat SCRATCH_OFF_FIELD_VALUE_STANDARD_WEIGHTS = new ABVariableArrayFloat(
		"ScratchOff.StandardTableWeights", 
		new float[]{ 6, 4, 3, 6, 4, 3, 2, 1, 1 });

	/// <summary>
	/// Indexed from Tier0: element 0 holds key "ScratchOff.PlayOnCost.Tier0". All four tiers
	/// default to 2, so the tier index changes nothing until an override sets one apart.
	/// </summary>
	public static readonly ABVariableInt[] SCRATCH_OFF_KEEP_PLAYING_COSTS = new ABVariableInt[]
	{
		new ABVariableInt("ScratchOff.PlayOnCost.Tier0", 2, 1),
		new ABVariableInt("ScratchOff.PlayOnCost.Tier1", 2, 1),
		new ABVariableInt("ScratchOff.PlayOnCost.Tier2", 2, 1),
		new ABVariableInt("ScratchOff.PlayOnCost.Tier3", 2, 1)
	};

	/// <summary>
	/// Indexed from Tier1, unlike the play-on costs: element 0 is
	/// "ScratchOff.ChestRequirements.Tier1". Requirements climb by 25 from 75 to 150, so with
	/// defaults Tier4 needs twice the points of Tier1.
	/// </summary>
	public static readonly ABVariableInt[] SCRATCH_OFF_CHEST_POINT_REQUIREMENTS = new ABVariableInt[]
	{
		new ABVariableInt("ScratchOff.ChestRequirements.Tier1", 75, 1),
		new ABVariableInt("ScratchOff.ChestRequirements.Tier2", 100, 1),
		new ABVariableInt("ScratchOff.ChestRequirements.Tier3", 125, 1),
		new ABVariableInt("ScratchOff.ChestRequirements.Tier4", 150, 1)
	};

	public static readonly ABVariableBool SCRATCH_OFF_KEEP_PLAYING_TUTORIAL_ENABLED = new ABVariableBool(
		"ScratchOff.Tutorial.KeepPlaying.Step1Enabled",
		true);

	public static readonly ABVariableString SCRATCH_OFF_KEEP_PLAYING_TUTORIAL_TEXT = new ABVariableString(
		"ScratchOff.Tutorial.KeepPlaying.Text",
		"Keep playing to Upgrade Chest for more Reward Items and chance for RARE Prizes!");

	/// <summary>
	/// Ten scripted tutorial rounds, element 0 keyed "One" through element 9 keyed "Ten". Each
	/// round holds three outcome names drawn from Standard, NearMiss and Lucky, the same spellings
	/// as the outcome-table key suffixes. That lets a round's names be matched against those keys.
	/// </summary>
	public static readonly ABVariableArrayString[] SCRATCH_OFF_INITIAL_SCORE_VALUES = new ABVariableArrayString[]
	{
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.One", new string[]{"NearMiss", "Lucky", "NearMiss"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Two", new string[]{"Standard", "NearMiss", "Lucky"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Three", new string[]{"Lucky", "NearMiss", "Lucky"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Four", new string[]{"Standard", "Lucky", "NearMiss"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Five", new string[]{"Lucky", "Lucky", "NearMiss"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Six", new string[]{"NearMiss", "Lucky", "NearMiss"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Seven", new string[]{"Lucky", "Lucky", "NearMiss"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Eight", new string[]{"Lucky", "Lucky", "NearMiss"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Nine", new string[]{"Lucky", "Lucky", "Lucky"}),
		new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Ten", new string[]{"NearMiss", "Lucky", "NearMiss"}),
	};

	//////// PUZZLES

	public static readonly ABVariableInt STARTING_LAYOUT_INDEX = new ABVariableInt("StartingLayoutIndex", 0, 0);

	/// <summary>
	/// Puzzle system unlocks at level 5, with third argument 0 like the starting layout index.
	/// </summary>
	public static readonly ABVariableInt PUZZLE_UNLOCK_LEVEL = new ABVariableInt("PuzzleSystemUnlockLevel", 5, 0);

	//// NOTIFICATIONS

	public static readonly ABVariableBool NOTIFICATION_REGEN_ENABLED = new ABVariableBool("Notification.Regen.Enabled", true);
	/// <summary>
	/// Day-by-day notification switches: only Day2 defaults to false, so with defaults Day1 and
	/// Day3 are on.
	/// </summary>
	public static readonly ABVariableBool NOTIFICATION_DAY1_ENABLED = new ABVariableBool("Notification.Day1.Enabled", true);
	public static readonly ABVariableBool NOTIFICATION_DAY2_ENABLED = new ABVariableBool("Notification.Day2.Enabled", false);
	public static readonly ABVariableBool NOTIFICATION_DAY3_ENABLED = new ABVariableBool("Notification.Day3.Enabled", true);

	/// <summary>
	/// Hour offsets are declared as floats, so fractional values fit. The themed-sales offsets
	/// default to 1 and the seasonal one to 12.
	/// </summary>
	public static readonly ABVariableFloat NOTIFICATION_THEMED_SALES_AFTER_START_HOURS = new ABVariableFloat("Notification.ThemedSales.NotificationHoursAfterStart", 1);
	public static readonly ABVariableFloat NOTIFICATION_THEMED_SALES_BEFORE_EXPIRATION_HOURS = new ABVariableFloat("Notification.ThemedSales.NotificationHoursBeforeExpiration", 1);
	public static readonly ABVariableFloat NOTIFICATION_SEASONAL_CONTENT_BEFORE_EXPIRATION_HOURS = new ABVariableFloat("Notification.SeasonalContent.HoursBeforeExpiration", 12);

	//////// FTUE SPAWN

	public static readonly ABVariableArrayString SLOT_REWARD_FTUE = new ABVariableArrayString("SlotRewardFTUE", new string[] { "PrizeRandom", "CoinGift" });

	/// <summary>
	/// The FTUE coin script defaults off while the prize script defaults on. Each script string is
	/// a separate ABVariableString, so a switch and its script can be overridden independently.
	/// </summary>
	public static readonly ABVariableBool FTUE_SPECIAL_COIN_SCRIPT_ENABLED = new ABVariableBool("FTUESpawnSystem.SpecialCoinScriptEnabled", false);
	public static readonly ABVariableBool FTUE_PRIZE_SCRIPT_ENABLED = new ABVariableBool("FTUESpawnSystem.PrizeScriptEnabled", true);
	/// <summary>
	/// Comma-separated text read in groups of three, each a name followed by two signed decimals,
	/// twenty groups in all. The sixteenth group writes "-.20" without a leading zero, so a parser
	/// of this text meets that form as well as values like "-1.9".
	/// </summary>
	public static readonly ABVariableString FTUE_SPECIAL_COIN_SCRIPT = new ABVariableString("FTUESpawnSystem.SpecialCoinScript", "Teal,0.00,-1.9,Red,-0.25,-1.00,ChipStack3,0.00,0.00,ChipSlots,-0.85,-1.00,ChipStack2,0.00,-1.00,Blue,0.25,-1.00,Gem,0.00,0.30,ChipStack4,-0.25,-0.50,Red,0.25,-1.90,Blue,0.00,-1.00,ChipStack4,0.25,-0.50,ChipStack2,-0.75,-0.25,ChipSlots,0.50,-0.29,Teal,-0.65,-0.29,Gem,0.65,0.00,Red,0.75,-.20,ChipStack2,-0.75,-1.50,ChipStack2,0.65,-1.75,ChipStack3,0.25,-0.29,ChipStack2,-0.50,-0.50");
	/// <summary>
	/// Eight comma-separated entries, each two words joined by a dot, such as "Purse.Purple".
	/// Splitting on commas first and then on the dot separates both parts.
	/// </summary>
	public static readonly ABVariableString FTUE_PRIZE_SCRIPT = new ABVariableString("FTUESpawnSystem.PrizeScript", "Purse.Purple,Jet.Blue,Purse.Green,RingBox.White,Purse.Blue,Purse.White,DollarBrooch.Green,ClassicCar.Purple");
	/// <summary>
	/// The tutorial switch and the collection and prize section switches after it all default to
	/// true.
	/// </summary>
	public static readonly ABVariableBool FTUE_TUTORIAL_ENABLED = new ABVariableBool("FTUE.Tutorial.Enabled", true);
	public static readonly ABVariableBool FTUE_COLLECTION_SECTION_ENABLED = new ABVariableBool("FTUE.Tutorial.CollectionSectionEnabled", true);
	public static readonly ABVariableBool FTUE_PRIZE_SECTION_ENABLED = new ABVariableBool("FTUE.Tutorial.PrizeSectionEnabled", true);
	public static readonly ABVariableBool COIN_SHOP_FTUE_ENABLED = new ABVariableBool("FTUE.CoinShopTutorial.Enabled", true);
	/// <summary>
	/// The coin drop tutorial requirement defaults to 4, third argument 0.
	/// </summary>
	public static readonly ABVariableInt COIN_DROP_TUTORIAL_DISMISS_COIN_DROP_REQUIREMENT = new ABVariableInt("FTUE.CoinDropTutorial.DismissCoinDropRequirement", 4, 0);

	//////// REGEN

	public static readonly ABVariableInt REGEN_LIMIT_BASE = new ABVariableInt("Regen.RegeLimitBase", 0);

	/// <summary>
	/// The online base of 30 against the offline base of 540 makes the offline value 18 times
	/// larger. Both pass 1 as third argument.
	/// </summary>
	public static readonly ABVariableInt ONLINE_REGEN_BASE_SECONDS = new ABVariableInt("Regen.OnlineRegenBase", 30, 1);

	public static readonly ABVariableInt OFFLINE_REGEN_BASE_SECONDS = new ABVariableInt("Regen.OfflineRegenBase", 540, 1);

	/// <summary>
	/// Thirteen entries starting at 40, then rising by one from 42 to 53. The step from index 0 to
	/// index 1 is 2, not 1.
	/// </summary>
	public static readonly ABVariableArrayInt BONUS_COIN_REGEN_LIMIT_ONE = new ABVariableArrayInt("Regen.MachineOne.CoinRegenLimit", new int[] { 40, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53 });

	/// <summary>
	/// Also thirteen entries, from 0 to 24 in steps of 2, so index i holds 2*i. For example, index
	/// 6 gives 12 here and 47 in the machine-one array.
	/// </summary>
	public static readonly ABVariableArrayInt BONUS_COIN_REGEN_LIMIT_TWO = new ABVariableArrayInt("Regen.MachineTwo.CoinRegenLimit", new int[]{0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24});

	//// CURRENCY / RESOURCES / ECOONOMY

	public static readonly ABVariableInt PREMIUM_COIN_COOLDOWN = new ABVariableInt("DozerDollarCoinCooldownAmount", 15, 0);

	/// <summary>
	/// New players start with 40 primary and 5 premium currency by default; both pass 0 as third
	/// argument.
	/// </summary>
	public static readonly ABVariableInt PRIMARY_CURRENCY_STARTING_AMOUNT = new ABVariableInt("PrimaryCurrencyStartingAmount", 40, 0);

	public static readonly ABVariableInt PREMIUM_CURRENCY_STARTING_AMOUNT = new ABVariableInt("PremiumCurrencyStartingAmount", 5, 0);

	// Premium Currency - Multipliers / Conversions

	public static readonly ABVariableInt DOZER_DOLLAR_EARNED_MULTIPLIER = new ABVariableInt("DozerDollarEarnedMultiplier", 4, 1);
	/// <summary>
	/// The bought multiplier is an int and the cost multiplier a float. get_int on
	/// "DozerDollarCostMultiplier" returns its fallback, so that key needs get_float.
	/// </summary>
	public static readonly ABVariableInt DOZER_DOLLAR_BOUGHT_MULTIPLIER = new ABVariableInt("DozerDollarBoughtMultiplier", 4, 1);
	public static readonly ABVariableFloat DOZER_DOLLAR_COST_MULTIPLIER = new ABVariableFloat("DozerDollarCostMultiplier", 4, 1);

	// Premium Currency - Item Costs

	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_COIN_SHOWER = new ABVariableInt("PremiumCurrency.Cost.BonusItem.CoinShower", 5, 1);
	/// <summary>
	/// Bonus item costs default to 5 except the coin wall at 3, and each passes 1 as third
	/// argument.
	/// </summary>
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_COIN_WALL = new ABVariableInt("PremiumCurrency.Cost.BonusItem.CoinWall", 3, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PRIZE_BOX = new ABVariableInt("PremiumCurrency.Cost.BonusItem.PrizeBox", 5, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_GIFT_COIN = new ABVariableInt("PremiumCurrency.Cost.BonusItem.GiftCoin", 5, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_GIANT_COIN = new ABVariableInt("PremiumCurrency.Cost.BonusItem.GiantCoin", 5, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_CHANCE_CHIP = new ABVariableInt("PremiumCurrency.Cost.BonusItem.ChanceChip", 5, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SPEED_COIN = new ABVariableInt("PremiumCurrency.Cost.BonusItem.SpeedCoin", 5, 1);

	/// <summary>
	/// The prize line tier unlock at 12 is the highest of these misc costs; impulse spawn and save
	/// cost 3 each.
	/// </summary>
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PRIZE_LINE_TIER_UNLOCK = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PrizeLineTierUnlock", 12, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_IMPULSE_SPAWN = new ABVariableInt("PremiumCurrency.Cost.MiscItem.ImpulseSpawn", 3, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_IMPULSE_SAVE = new ABVariableInt("PremiumCurrency.Cost.MiscItem.ImpulseSave", 3, 1);
	/// <summary>
	/// Puzzle piece cost settings: base 10, increment 2, cap 30. The cap sits 20 above the base,
	/// which is ten increments of 2.
	/// </summary>
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_PIECE_BASE = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PuzzlePiece.Base", 10, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_PIECE_CAP = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PuzzlePiece.Cap", 30, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_PIECE_INCREMENT = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PuzzlePiece.Increment", 2, 1);

	/// <summary>
	/// Default 2 with a third argument also 2, where the neighbouring cost variables pass 1.
	/// </summary>
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_ANY_PRIZE_BASE = new ABVariableInt("PremiumCurrency.Cost.MiscItem.AnyPrize.Base", 2, 2);

	/// <summary>
	/// Read through get_slot_spin_cost, which maps the three SlotSpinsTier ids to these variables;
	/// defaults are 3, 6 and 10.
	/// </summary>
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_1 = new ABVariableInt("PremiumCurrency.Cost.SlotSpins.SlotSpinsTier1", 3, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_2 = new ABVariableInt("PremiumCurrency.Cost.SlotSpins.SlotSpinsTier2", 6, 1);
	public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_3 = new ABVariableInt("PremiumCurrency.Cost.SlotSpins.SlotSpinsTier3", 10, 1);

	// Premium Currency - Get

	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_WEDDING_CHAPEL = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.WeddingChapel", new int[] { 5 });
	/// <summary>
	/// Premium earnings per puzzle as int arrays. The first four hold one element, while the three
	/// Jackpot00 entries hold two, 2 and 1, so index 1 exists only for those three.
	/// </summary>
	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_HOTEL_ROOM = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.HotelRoom", new int[] { 6 });
	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_VEGAS_SHOW = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.VegasShow", new int[] { 12 });
	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_POOL_PARTY = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.PoolParty", new int[] { 12 });
	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_MAP_00_PYRAMID = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Jackpot00Pyramid", new int[] { 2, 1 });
	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_MAP_00_CASTLE = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Jackpot00Castle", new int[] { 2, 1 });
	public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_JACKPOT_MAP_00_PARTHENON = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Jackpot00Parthenon", new int[] { 2, 1 });
	/// <summary>
	/// One premium currency per notification by default, third argument 1.
	/// </summary>
	public static readonly ABVariableInt DOZER_DOLLAR_EARN_NOTIFICATIONS = new ABVariableInt("PremiumCurrency.Earn.MiscItem.Notifications", 1, 1);

	// Tapjoy
	public static readonly ABVariableInt TAPJOY_UNCOMMON_REWARD_THRESHOLD = new ABVariableInt("TapjoyUncommonRewardThreshold", TAPJOY_UNCOMMON_REWARD_THRESHOLD_DEFAULT, 1);
	/// <summary>
	/// Rare threshold default of 900, against the uncommon default of 375; both pass 1 as third
	/// argument.
	/// </summary>
	public static readonly ABVariableInt TAPJOY_RARE_REWARD_THRESHOLD = new ABVariableInt("TapjoyRareRewardThreshold", 900, 1);
	/// <summary>
	/// Takes its default from the private const of 10 declared near the top of the class.
	/// </summary>
	public static readonly ABVariableInt TAPJOY_DOZER_DOLLAR_REWARD_AMOUNT = new ABVariableInt("TapjoyDozerDollarRewardAmount", TAPJOY_REWARD_AMOUNT_DEFAULT, 1);

	//// IMPULSE

	public static readonly ABVariableString IMPULSE_SAVE_SYSTEM_TYPE = new ABVariableString("ImpulseMechanics.ImpulseSaveSystemType", "disabled");

	/// <summary>
	/// Both impulse system types default to "disabled". The properties below report true only when
	/// the text becomes "dozerdollar" after lowering case and stripping spaces.
	/// </summary>
	public static readonly ABVariableString IMPULSE_SPAWN_SYSTEM_TYPE = new ABVariableString("ImpulseMechanics.ImpulseSpawnSystemType", "disabled");

	/// <summary>
	/// True when IMPULSE_SAVE_SYSTEM_TYPE's value, lowercased with every space removed, equals
	/// "dozerdollar". "Dozer Dollar" passes, while the default "disabled" fails. "dozer_dollar"
	/// also fails because only spaces are stripped.
	/// </summary>
	public static bool IsImpulseSaveEnabled
	{
		get
		{
			// Replace with a null replacement deletes each space, so "DOZER DOLLAR" becomes
			// "dozerdollar". ToLower uses the current culture.
			string saveType = IMPULSE_SAVE_SYSTEM_TYPE.Value.ToLower().Replace(" ", null);
			return saveType == "dozerdollar";
		}
	}

	/// <summary>
	/// Same rule as IsImpulseSaveEnabled but reading IMPULSE_SPAWN_SYSTEM_TYPE, so the two can
	/// differ. Save set to "DozerDollar" with spawn left "disabled" makes only IsImpulseSaveEnabled
	/// true.
	/// </summary>
	public static bool IsImpulseSpawnEnabled
	{
		get
		{
			// The local is named saveType but holds the spawn type; the exact, case-folded
			// comparison is the same as in the save property.
			string saveType = IMPULSE_SPAWN_SYSTEM_TYPE.Value.ToLower().Replace(" ", null);
			return saveType == "dozerdollar";
		}
	}

	//// INTERSTITIALS

	public static readonly ABVariableBool INTERSTITIAL_INTERNAL_ENABLED = new ABVariableBool("InterstitialValues.Internal.SystemEnabled",
		false);

	/// <summary>
	/// Internal cooldown defaults are pairs of whole numbers in one comma-separated string, e.g.
	/// "28800,172800". Splitting and parsing happen in the code that reads the string, so an
	/// override keeps the two-number form.
	/// </summary>
	public static readonly ABVariableString INTERSTITIAL_INTERNAL_BONUS_MODE_COOLDOWN = new ABVariableString("InterstitialValues.Internal.BonusModeCooldown",
		"28800,172800");

	/// <summary>
	/// ChestPackOne is the entry named in the idle placement's waterfall default. ChestPackTwo, a
	/// few declarations on, is named in the shop-exit waterfall.
	/// </summary>
	public static readonly ABVariableString INTERSTITIAL_INTERNAL_CHEST_PACK_ONE_COOLDOWN = new ABVariableString("InterstitialValues.Internal.ChestPackOneCooldown",
		"3600,28800");

	/// <summary>
	/// The puzzle-spawn and rare-prize-chest pairs default to "0,0", unlike the four other internal
	/// cooldowns.
	/// </summary>
	public static readonly ABVariableString INTERSTITIAL_INTERNAL_PUZZLE_SPAWN_COOLDOWN = new ABVariableString("InterstitialValues.Internal.PuzzleSpawnCooldown",
		"0,0");

	public static readonly ABVariableString INTERSTITIAL_INTERNAL_RARE_PRIZE_CHEST_COOLDOWN = new ABVariableString("InterstitialValues.Internal.RarePrizeChestCooldown",
		"0,0");

	public static readonly ABVariableString INTERSTITIAL_INTERNAL_CHEST_PACK_TWO_COOLDOWN = new ABVariableString("InterstitialValues.Internal.ChestPackTwoCooldown",
		"14400,172800");

	/// <summary>
	/// OfflineRegenBoost is the exit placement's waterfall default. BonusMode, PuzzleSpawn and
	/// RarePrizeChest likewise appear in the launch, special-collect and prize-tier-complete
	/// waterfalls.
	/// </summary>
	public static readonly ABVariableString INTERSTITIAL_INTERNAL_OFFLINE_REGEN_BOOST_COOLDOWN = new ABVariableString("InterstitialValues.Internal.OfflineRegenBoostCooldown",
		"86400,172800");

	//// VIDEO

	public static readonly ABVariableBool FREE_COINS_BUTTON_VIDEO_ADS_ENABLED = new ABVariableBool("FreeCoinsButtonVideoAds", false);

	/// <summary>
	/// One premium currency per video by default; no third argument is passed.
	/// </summary>
	public static readonly ABVariableInt DOZER_DOLLAR_VIDEO_ADS_REWARD = new ABVariableInt("DozerDollarVideoAdsReward", 1);

	// GLOBAL

	public static readonly ABVariableFloat GLOBAL_INTERSTITIAL_COOLDOWN = new ABVariableFloat("InterstitialGlobalCooldown", 1.5f);

	/// <summary>
	/// The frequency cap time is a float defaulting to 60, while the cap limit is an int defaulting
	/// to -1. That limit is the only negative default among the global interstitial settings.
	/// </summary>
	public static readonly ABVariableFloat GLOBAL_FREQUENCY_CAP_TIME = new ABVariableFloat("InterstitialGlobalFrequencyCapTime", 60);

	public static readonly ABVariableInt GLOBAL_FREQUENCY_CAP_LIMIT = new ABVariableInt("InterstitialGlobalFrequencyCap", -1);

	// Launch Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_COOLDOWN = new ABVariableFloat("InterstitialValues.LaunchInterstitial.Cooldown", 60);
	/// <summary>
	/// The new-user and updating-user cooldowns default to 0 while the launch placement's general
	/// cooldown is 60. The two coin-based values default to 5.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.LaunchInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.LaunchInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.LaunchInterstitial.NewUserCooldownCoins", 5);
	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.LaunchInterstitial.UpdatingUserCooldownCoins", 5);

	/// <summary>
	/// Both switches of the launch placement default to 0, as do those of every other placement
	/// below.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.LaunchInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.LaunchInterstitial.GlobalFrequencyCapEnabled", 0);

	/// <summary>
	/// The launch waterfall defaults to the single entry "BonusMode", matching the
	/// BonusModeCooldown name among the internal cooldowns.
	/// </summary>
	public static readonly ABVariableArrayString INTERSTITIAL_LAUNCH_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.LaunchInterstitial.InternalWaterfall", new string[] { "BonusMode" });

	// Idle Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_IDLE_COOLDOWN = new ABVariableFloat("InterstitialValues.IdleInterstitial.Cooldown", 0);
	/// <summary>
	/// In the idle placement every cooldown defaults to 0. It is the only placement with an
	/// IdleDisplayTime key.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_IDLE_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.IdleInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_IDLE_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.IdleInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_IDLE_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.IdleInterstitial.NewUserCooldownCoins", 0);
	public static readonly ABVariableFloat INTERSTITIAL_IDLE_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.IdleInterstitial.UpdatingUserCooldownCoins", 0);

	public static readonly ABVariableFloat INTERSTITIAL_IDLE_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.IdleInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_IDLE_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.IdleInterstitial.GlobalFrequencyCapEnabled", 0);

	/// <summary>
	/// The default 0.25 is the only fractional value among the per-placement settings.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_IDLE_DISPLAY_TIME = new ABVariableFloat("InterstitialValues.IdleInterstitial.IdleDisplayTime", 0.25f);

	public static readonly ABVariableArrayString INTERSTITIAL_IDLE_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.IdleInterstitial.InternalWaterfall", new string[] { "ChestPackOne" });

	// Out of Coins Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_COOLDOWN = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.Cooldown", 15);
	/// <summary>
	/// The key segment is "OutofCoinsInterstitial" with a lowercase "of", so a key formatted from
	/// "OutOfCoinsInterstitial" misses. This placement's general cooldown defaults to 15.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.NewUserCooldownCoins", 0);
	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.UpdatingUserCooldownCoins", 0);

	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.GlobalFrequencyCapEnabled", 0);

	/// <summary>
	/// Empty by default, the only placement whose waterfall lists nothing. Its default is an empty
	/// array rather than null.
	/// </summary>
	public static readonly ABVariableArrayString INTERSTITIAL_OUT_OF_COINS_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.OutofCoinsInterstitial.InternalWaterfall", new string[] { });

	// Special Collect Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_COOLDOWN = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.Cooldown", 0);
	/// <summary>
	/// Special-collect placement: every cooldown defaults to 0 and its waterfall to "PuzzleSpawn".
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.NewUserCooldownCoins", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.UpdatingUserCooldownCoins", 0);

	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.GlobalFrequencyCapEnabled", 0);

	public static readonly ABVariableArrayString INTERSTITIAL_SPECIAL_COLLECT_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.SpecialCollectInterstitial.InternalWaterfall", new string[] { "PuzzleSpawn" });

	// Prize Tier Complete Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_COOLDOWN = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.Cooldown", 0);
	/// <summary>
	/// Prize-tier-complete placement: every cooldown defaults to 0 and its waterfall to
	/// "RarePrizeChest".
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.NewUserCooldownCoins", 0);
	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.UpdatingUserCooldownCoins", 0);

	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.GlobalFrequencyCapEnabled", 0);

	public static readonly ABVariableArrayString INTERSTITIAL_PRIZE_TIER_COMPLETE_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.PrizeTierCompleteInterstitial.InternalWaterfall", new string[] { "RarePrizeChest" });

	// Shop Exit Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_COOLDOWN = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.Cooldown", 0);
	/// <summary>
	/// Shop-exit placement: every cooldown defaults to 0 and its waterfall to "ChestPackTwo".
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.NewUserCooldownCoins", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.UpdatingUserCooldownCoins", 0);

	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.GlobalFrequencyCapEnabled", 0);

	public static readonly ABVariableArrayString INTERSTITIAL_SHOP_EXIT_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.ShopExitInterstitial.InternalWaterfall", new string[] { "ChestPackTwo" });

	// Exit Interstitial

	public static readonly ABVariableFloat INTERSTITIAL_EXIT_COOLDOWN = new ABVariableFloat("InterstitialValues.ExitInterstitial.Cooldown", 0);
	/// <summary>
	/// Exit placement: every cooldown defaults to 0 and its waterfall to "OfflineRegenBoost".
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_EXIT_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ExitInterstitial.NewUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_EXIT_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ExitInterstitial.UpdatingUserCooldown", 0);
	public static readonly ABVariableFloat INTERSTITIAL_EXIT_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ExitInterstitial.NewUserCooldownCoins", 0);
	public static readonly ABVariableFloat INTERSTITIAL_EXIT_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ExitInterstitial.UpdatingUserCooldownCoins", 0);

	public static readonly ABVariableFloat INTERSTITIAL_EXIT_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.ExitInterstitial.GlobalCoolDownEnabled", 0);
	public static readonly ABVariableFloat INTERSTITIAL_EXIT_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.ExitInterstitial.GlobalFrequencyCapEnabled", 0);

	public static readonly ABVariableArrayString INTERSTITIAL_EXIT_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.ExitInterstitial.InternalWaterfall", new string[] { "OfflineRegenBoost" });

	//// PRIMARY CURRENCY

	// Tiers

	public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_1_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier1.Value", 50, 1);
	/// <summary>
	/// Tier 1 gives 50 regular and 100 on sale. The four product id variables of each tier take
	/// their defaults from the private consts at the top of the class.
	/// </summary>
	public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_1_SALE_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier1.SaleValue", 100, 1);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.ProductID", PRIMARY_CURRENCY_TIER_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_SALE_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.SaleProductID", PRIMARY_CURRENCY_TIER_1_SALE_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_DISCOUNT_1_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.Discount1ProductID", PRIMARY_CURRENCY_TIER_1_DISCOUNT_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_DISCOUNT_2_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.Discount2ProductID", PRIMARY_CURRENCY_TIER_1_DISCOUNT_2_PRODUCT_ID_DEFAULT);

	/// <summary>
	/// Tier 2 doubles 300 to 600 on sale.
	/// </summary>
	public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_2_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier2.Value", 300, 1);
	public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_2_SALE_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier2.SaleValue", 600, 1);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.ProductID", PRIMARY_CURRENCY_TIER_2_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_SALE_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.SaleProductID", PRIMARY_CURRENCY_TIER_2_SALE_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_DISCOUNT_1_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.Discount1ProductID", PRIMARY_CURRENCY_TIER_2_DISCOUNT_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_DISCOUNT_2_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.Discount2ProductID", PRIMARY_CURRENCY_TIER_2_DISCOUNT_2_PRODUCT_ID_DEFAULT);

	/// <summary>
	/// Tier 3 doubles 750 to 1500; across tiers the regular amounts step 50, 300, 750.
	/// </summary>
	public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_3_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier3.Value", 750, 1);
	public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_3_SALE_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier3.SaleValue", 1500, 1);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.ProductID", PRIMARY_CURRENCY_TIER_3_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_SALE_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.SaleProductID", PRIMARY_CURRENCY_TIER_3_SALE_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_DISCOUNT_1_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.Discount1ProductID", PRIMARY_CURRENCY_TIER_3_DISCOUNT_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_DISCOUNT_2_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.Discount2ProductID", PRIMARY_CURRENCY_TIER_3_DISCOUNT_2_PRODUCT_ID_DEFAULT);

	//// PREMIUM CURRENCY

	// Tiers

	public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_1_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier1.Value", PREMIUM_CURRENCY_TIER_1_VALUE_DEFAULT, 1);
	/// <summary>
	/// The premium tiers reuse the private value and product id consts, so the pairs 5/10, 30/60
	/// and 100/200 are each set in one place.
	/// </summary>
	public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_1_SALE_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier1.SaleValue", PREMIUM_CURRENCY_TIER_1_SALE_VALUE_DEFAULT, 1);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.ProductID", PREMIUM_CURRENCY_TIER_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_SALE_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.SaleProductID", PREMIUM_CURRENCY_TIER_1_SALE_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_DISCOUNT_1_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.Discount1ProductID", PREMIUM_CURRENCY_TIER_1_DISCOUNT_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_DISCOUNT_2_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.Discount2ProductID", PREMIUM_CURRENCY_TIER_1_DISCOUNT_2_PRODUCT_ID_DEFAULT);

	public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_2_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier2.Value", PREMIUM_CURRENCY_TIER_2_VALUE_DEFAULT, 1);
	public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_2_SALE_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier2.SaleValue", PREMIUM_CURRENCY_TIER_2_SALE_VALUE_DEFAULT, 1);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.ProductID", PREMIUM_CURRENCY_TIER_2_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_SALE_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.SaleProductID", PREMIUM_CURRENCY_TIER_2_SALE_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_DISCOUNT_1_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.Discount1ProductID", PREMIUM_CURRENCY_TIER_2_DISCOUNT_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_DISCOUNT_2_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.Discount2ProductID", PREMIUM_CURRENCY_TIER_2_DISCOUNT_2_PRODUCT_ID_DEFAULT);

	public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_3_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier3.Value", PREMIUM_CURRENCY_TIER_3_VALUE_DEFAULT, 1);
	public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_3_SALE_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier3.SaleValue", PREMIUM_CURRENCY_TIER_3_SALE_VALUE_DEFAULT, 1);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.ProductID", PREMIUM_CURRENCY_TIER_3_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_SALE_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.SaleProductID", PREMIUM_CURRENCY_TIER_3_SALE_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_DISCOUNT_1_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.Discount1ProductID", PREMIUM_CURRENCY_TIER_3_DISCOUNT_1_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_DISCOUNT_2_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.Discount2ProductID", PREMIUM_CURRENCY_TIER_3_DISCOUNT_2_PRODUCT_ID_DEFAULT);

	// Themed Sales AB Tests Group
	public static readonly ABVariableInt THEMED_SALES_THEME = new ABVariableInt("Shop.ThemedSales.Details.Theme", 10);
	/// <summary>
	/// Old shop sales default off. The themed-sales start and end defaults after it are date-time
	/// strings in year-month-day "T" hour-minute-second form, parsed by the code that reads them.
	/// </summary>
	public static readonly ABVariableBool OLD_SHOP_SALES_ENABLED = new ABVariableBool("Shop.OldShopSales.Enabled", false);
	public static readonly ABVariableString THEMED_SALES_START_DATE = new ABVariableString("Shop.ThemedSales.Details.StartDate", "2017-10-27T18:00:00");
	public static readonly ABVariableString THEMED_SALES_END_DATE = new ABVariableString("Shop.ThemedSales.Details.EndDate", "2017-11-02T01:00:00");

	// Shop Layout Strings
	public static readonly ABVariableString SHOP_SALE_TEXT = new ABVariableString("Shop.ShopLayout.SaleText", "100% EXTRA");
	/// <summary>
	/// The two discount texts match by number the Discount1 and Discount2 product id variables of
	/// each tier.
	/// </summary>
	public static readonly ABVariableString SHOP_DISCOUNT_1_OFFER_TEXT = new ABVariableString("Shop.ShopLayout.Discount1OfferText", "20% OFF");
	public static readonly ABVariableString SHOP_DISCOUNT_2_OFFER_TEXT = new ABVariableString("Shop.ShopLayout.Discount2OfferText", "40% OFF");

	//// SEASONAL CONTENT / LIFECYCLE / THEMES

	// LIFECYCLE
	public static readonly ABVariableBool LIFE_CYCLE_EVENT_ENABLED = new ABVariableBool("LifeCycleEventContent.Enabled", false);
	/// <summary>
	/// The lifecycle event defaults off, unlocks at level 3, and has an active duration of 120 and
	/// a claim duration of 48. Each value passes 1 as third argument.
	/// </summary>
	public static readonly ABVariableInt LIFE_CYCLE_EVENT_UNLOCK = new ABVariableInt("LifeCycleEventContent.UnlockLevel", 3, 1);
	public static readonly ABVariableInt LIFE_CYCLE_EVENT_ACTIVE_DURATION = new ABVariableInt("LifeCycleEventContent.ActiveDuration", 120, 1);
	public static readonly ABVariableInt LIFE_CYCLE_EVENT_CLAIM_DURATION = new ABVariableInt("LifeCycleEventContent.ClaimDuration", 48, 1);

	// SEASONAL
	public static readonly ABVariableBool SEASONAL_CONTENT_ENABLED = new ABVariableBool("SeasonalContent.Enabled", true);
	/// <summary>
	/// Seasonal content defaults on and unlocks at level 7.
	/// </summary>
	public static readonly ABVariableInt SEASONAL_CONTENT_UNLOCK_LEVEL = new ABVariableInt("SeasonalContent.UnlockLevel", 7, 1);

	/// <summary>
	/// Theme 10 is passed with two more arguments, 1 and 12. It is the only ABVariableInt in the
	/// class given four constructor arguments.
	/// </summary>
	public static readonly ABVariableInt SEASONAL_CONTENT_DETAILS_THEME = new ABVariableInt("SeasonalContent.Details.Theme", 10, 1, 12);
	/// <summary>
	/// Preview start, start, end and claim end are separate date-time strings. With defaults they
	/// fall in that order, so the claim window closes after the event end.
	/// </summary>
	public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_PREVIEW_START_DATE = new ABVariableString("SeasonalContent.Details.PreviewStartDate", "2017-10-23T18:00:00");
	public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_START_DATE = new ABVariableString("SeasonalContent.Details.StartDate", "2017-10-26T18:00:00");
	public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_END_DATE = new ABVariableString("SeasonalContent.Details.EndDate", "2017-11-06T01:00:00");
	public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_CLAIM_END_DATE = new ABVariableString("SeasonalContent.Details.ClaimEndDate", "2017-11-09T01:00:00");

	/// <summary>
	/// Drop transform chance of 0.3 with a limit of 100 and a post-limit chance of 0.2, which is
	/// the lower of the two chances.
	/// </summary>
	public static readonly ABVariableFloat SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_CHANCE = new ABVariableFloat("SeasonalContent.Details.Gameplay.DropTransformChance", 0.3f);
	public static readonly ABVariableInt SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_LIMIT = new ABVariableInt("SeasonalContent.Details.Gameplay.DropTransformLimit", 100);
	public static readonly ABVariableFloat SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_POST_LIMIT_CHANCE = new ABVariableFloat("SeasonalContent.Details.Gameplay.DropTransformPostLimitChance", 0.2f);

	/// <summary>
	/// Purchase spawn cost settings: base 10, increment 5, reset time 18. Three increments above
	/// the base come to 10 + 3×5 = 25.
	/// </summary>
	public static readonly ABVariableInt SEASONAL_CONTENT_PURCHASE_PREMIUM_COST_BASE = new ABVariableInt("SeasonalContent.PurchaseSpawn.PremiumCost", 10, 1);
	public static readonly ABVariableInt SEASONAL_CONTENT_PURCHASE_INCREMENT = new ABVariableInt("SeasonalContent.PurchaseSpawn.Increment", 5, 1);
	public static readonly ABVariableInt SEASONAL_CONTENT_PURCHASE_RESET_TIME_IN_HOURS = new ABVariableInt("SeasonalContent.PurchaseSpawn.ResetTimeInHours", 18, 1);

	// Reward Hunt
	public static readonly ABVariableInt SEASONAL_CONTENT_REWARD_HUNT_REPLAY_PREMIUM_CURRENCY_COST = new ABVariableInt("SeasonalContent.RewardHunt.Replay.PremiumCost", 5, 1);

	// Onboarding Cycle
	public static readonly ABVariableFloat ONBOARDING_CYCLE_COOLDOWN = new ABVariableFloat("StarterPackSystem.OnBoardingCycleCooldownHours", 20);

	//// STARTER PACKS / VALUE PACKS

	// Default

	public static readonly ABVariableString DEFAULT_SALE_PACK_PRODUCT_ID = new ABVariableString("StarterPackSystem.DefaultSalePack.ProductID", DEFAULT_SALE_PACK_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// Default sale pack contents: 1000 primary, 100 premium, 250 secondary. The product id consts
	/// are declared after the variables that use them, which works only because they are const.
	/// </summary>
	public static readonly ABVariableInt DEFAULT_SALE_PACK_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.DefaultSalePack.PrimaryCurrency", 1000);
	public static readonly ABVariableInt DEFAULT_SALE_PACK_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.DefaultSalePack.PremiumCurrency", 100);
	public static readonly ABVariableInt DEFAULT_SALE_PACK_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.DefaultSalePack.SecondaryCurrency", 250);
	private const string DEFAULT_SALE_PACK_PRODUCT_ID_DEFAULT = "offer.sale.pack.one";
	public static readonly ABVariableString DEFAULT_SALE_PACK_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.DefaultSalePack.DecoyProductID", DEFAULT_SALE_PACK_DECOY_PRODUCT_ID_DEFAULT);
	private const string DEFAULT_SALE_PACK_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.four";
	public static readonly ABVariableString DEFAULT_SALE_PACK_OFFER_VALUE = new ABVariableString("StarterPackSystem.DefaultSalePack.OfferValue", "200%");
	public static readonly ABVariableString DEFAULT_SALE_PACK_OFFER_TEXT = new ABVariableString("StarterPackSystem.DefaultSalePack.OfferText", "EXTRA");

	// Seasonal

	public static readonly ABVariableString SEASONAL_EVENT_PACK_PRODUCT_ID = new ABVariableString("StarterPackSystem.SeasonalEventPack.ProductID", SEASONAL_EVENT_PACK_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// The seasonal pack doubles the default pack's three amounts to 2000, 200 and 500.
	/// </summary>
	public static readonly ABVariableInt SEASONAL_EVENT_PACK_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack.PrimaryCurrency", 2000);
	public static readonly ABVariableInt SEASONAL_EVENT_PACK_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack.PremiumCurrency", 200);
	public static readonly ABVariableInt SEASONAL_EVENT_PACK_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack.SecondaryCurrency", 500);
	private const string SEASONAL_EVENT_PACK_PRODUCT_ID_DEFAULT = "offer.sale.pack.p20";
	public static readonly ABVariableString SEASONAL_EVENT_PACK_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.SeasonalEventPack.DecoyProductID", SEASONAL_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT);
	private const string SEASONAL_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.70";
	public static readonly ABVariableString SEASONAL_EVENT_PACK_OFFER_VALUE = new ABVariableString("StarterPackSystem.SeasonalEventPack.OfferValue", "250%");
	public static readonly ABVariableString SEASONAL_EVENT_PACK_START_DATE = new ABVariableString("StarterPackSystem.SeasonalEventPack.StartDate", "2017-11-2T18:00:00");
	public static readonly ABVariableString SEASONAL_EVENT_PACK_END_DATE = new ABVariableString("StarterPackSystem.SeasonalEventPack.EndDate", "2017-11-6T1:00:00");

	// LifeCycle Event

	public static readonly ABVariableString LIFE_CYCLE_EVENT_PACK_PRODUCT_ID = new ABVariableString("StarterPackSystem.LifeCycleEventPack.ProductID", LIFE_CYCLE_EVENT_PACK_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// Lifecycle pack contents: 1000 primary, 100 premium, 100 secondary.
	/// </summary>
	public static readonly ABVariableInt LIFE_CYCLE_EVENT_PACK_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.LifeCycleEventPack.PrimaryCurrency", 1000);
	public static readonly ABVariableInt LIFE_CYCLE_EVENT_PACK_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.LifeCycleEventPack.PremiumCurrency", 100);
	public static readonly ABVariableInt LIFE_CYCLE_EVENT_PACK_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.LifeCycleEventPack.SecondaryCurrency", 100);
	private const string LIFE_CYCLE_EVENT_PACK_PRODUCT_ID_DEFAULT = "offer.event.pack.p10";
	public static readonly ABVariableString LIFE_CYCLE_EVENT_PACK_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.LifeCycleEventPack.DecoyProductID", LIFE_CYCLE_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT);
	private const string LIFE_CYCLE_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.eight";
	public static readonly ABVariableString LIFE_CYCLE_EVENT_PACK_OFFER_VALUE = new ABVariableString("StarterPackSystem.LifeCycleEventPack.OfferValue", "200%");

	// Starter Pack 01

	public static readonly ABVariableString STARTER_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack01.ProductID", STARTER_PACK_01_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// Starter pack 1 is the only pack with requirement settings: 350 coin drops and an idle-time
	/// value of 3. Its duration of 72 matches starter packs 2 and 3.
	/// </summary>
	public static readonly ABVariableInt STARTER_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack01.PrimaryCurrency", 350);
	public static readonly ABVariableInt STARTER_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack01.PremiumCurrency", 30);
	public static readonly ABVariableInt STARTER_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack01.SecondaryCurrency", 0);
	private const string STARTER_PACK_01_PRODUCT_ID_DEFAULT = "offer.starter.pack.one";
	public static readonly ABVariableString STARTER_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack01.DecoyProductID", STARTER_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
	private const string STARTER_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.one";
	public static readonly ABVariableString STARTER_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.StarterPack01.OfferValue", "100%");
	public static readonly ABVariableString STARTER_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.StarterPack01.OfferText", "EXTRA");
	public static readonly ABVariableFloat STARTER_PACK_01_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.StarterPack01.DurationHours", 72);
	public static readonly ABVariableInt STARTER_PACK_01_REQUIREMENT_COIN_DROPS = new ABVariableInt("StarterPackSystem.StarterPack01.RequirementCoinDrops", 350);
	public static readonly ABVariableFloat STARTER_PACK_01_REQUIREMENT_IDLE_TIME = new ABVariableFloat("StarterPackSystem.StarterPack01.RequirementIdleTime", 3);

	// Starter Pack 02

	public static readonly ABVariableString STARTER_PACK_02_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack02.ProductID", STARTER_PACK_02_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// Starter pack 2 gives 250 primary and 25 premium.
	/// </summary>
	public static readonly ABVariableInt STARTER_PACK_02_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack02.PrimaryCurrency", 250);
	public static readonly ABVariableInt STARTER_PACK_02_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack02.PremiumCurrency", 25);
	public static readonly ABVariableInt STARTER_PACK_02_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack02.SecondaryCurrency", 0);
	private const string STARTER_PACK_02_PRODUCT_ID_DEFAULT = "offer.starter.pack.two";
	public static readonly ABVariableString STARTER_PACK_02_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack02.DecoyProductID", STARTER_PACK_02_DECOY_PRODUCT_ID_DEFAULT);
	private const string STARTER_PACK_02_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.two";
	public static readonly ABVariableString STARTER_PACK_02_OFFER_VALUE = new ABVariableString("StarterPackSystem.StarterPack02.OfferValue", "150%");
	public static readonly ABVariableString STARTER_PACK_02_OFFER_TEXT = new ABVariableString("StarterPackSystem.StarterPack02.OfferText", "EXTRA");
	public static readonly ABVariableFloat STARTER_PACK_02_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.StarterPack02.DurationHours", 72);

	// Starter Pack 03

	public static readonly ABVariableString STARTER_PACK_03_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack03.ProductID", STARTER_PACK_03_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// Starter pack 3 gives 250 primary and 30 premium. Its decoy default "offer.decoy.five" is the
	/// same string as the inventory pack's decoy default.
	/// </summary>
	public static readonly ABVariableInt STARTER_PACK_03_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack03.PrimaryCurrency", 250);
	public static readonly ABVariableInt STARTER_PACK_03_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack03.PremiumCurrency", 30);
	public static readonly ABVariableInt STARTER_PACK_03_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack03.SecondaryCurrency", 0);
	private const string STARTER_PACK_03_PRODUCT_ID_DEFAULT = "offer.starter.pack.seven";
	public static readonly ABVariableString STARTER_PACK_03_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack03.DecoyProductID", STARTER_PACK_03_DECOY_PRODUCT_ID_DEFAULT);
	private const string STARTER_PACK_03_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.five";
	public static readonly ABVariableString STARTER_PACK_03_OFFER_VALUE = new ABVariableString("StarterPackSystem.StarterPack03.OfferValue", "300%");
	public static readonly ABVariableString STARTER_PACK_03_OFFER_TEXT = new ABVariableString("StarterPackSystem.StarterPack03.OfferText", "EXTRA");
	public static readonly ABVariableFloat STARTER_PACK_03_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.StarterPack03.DurationHours", 72);

	// Value Pack 01

	public static readonly ABVariableInt VALUE_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.ValuePack01.PrimaryCurrency", 1000);
	/// <summary>
	/// Value pack 1 gives 1000 primary and 50 premium.
	/// </summary>
	public static readonly ABVariableInt VALUE_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.ValuePack01.PremiumCurrency", 50);
	public static readonly ABVariableInt VALUE_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.ValuePack01.SecondaryCurrency", 0);
	/// <summary>
	/// Unlike the const ids above, this is static readonly, so it gets its value only when its
	/// initializer runs in textual order. It has to stay above the variable that uses it, or
	/// VALUE_PACK_01_PRODUCT_ID would be built with null as its default.
	/// </summary>
	private static readonly string VALUE_PACK_01_PRODUCT_ID_DEFAULT = "offer.value.pack.one";
	public static readonly ABVariableString VALUE_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.ValuePack01.ProductID", VALUE_PACK_01_PRODUCT_ID_DEFAULT);
	/// <summary>
	/// The same ordering rule applies to this decoy id and the variable declared right after it.
	/// </summary>
	private static readonly string VALUE_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.three";
	public static readonly ABVariableString VALUE_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.ValuePack01.DecoyProductID", VALUE_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString VALUE_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.ValuePack01.OfferValue", "150%");
	public static readonly ABVariableString VALUE_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.ValuePack01.OfferText", "EXTRA");
	public static readonly ABVariableFloat VALUE_PACK_01_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.ValuePack01.DurationHours", 72);

	// Weekend Sale Pack 01

	public static readonly ABVariableInt WEEKEND_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack01.PrimaryCurrency", 750);
	/// <summary>
	/// Weekend pack 1 gives 750 primary and 50 premium and, like pack 2, is off by default.
	/// </summary>
	public static readonly ABVariableInt WEEKEND_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack01.PremiumCurrency", 50);
	public static readonly ABVariableInt WEEKEND_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack01.SecondaryCurrency", 0);
	/// <summary>
	/// The weekend packs repeat the static readonly pattern, so each *_DEFAULT string stays
	/// declared before the variable that reads it.
	/// </summary>
	private static readonly string WEEKEND_PACK_01_PRODUCT_ID_DEFAULT = "offer.value.pack.four";
	public static readonly ABVariableString WEEKEND_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack01.ProductID", WEEKEND_PACK_01_PRODUCT_ID_DEFAULT);
	private static readonly string WEEKEND_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.seven";
	public static readonly ABVariableString WEEKEND_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack01.DecoyProductID", WEEKEND_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString WEEKEND_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.WeekendPack01.OfferValue", "100%");
	public static readonly ABVariableString WEEKEND_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.WeekendPack01.OfferText", "EXTRA");
	public static readonly ABVariableBool WEEKEND_PACK_01_ENABLED = new ABVariableBool("StarterPackSystem.WeekendPack01.Enabled", false);

	// Weekend Sale Pack 02

	public static readonly ABVariableInt WEEKEND_PACK_02_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack02.PrimaryCurrency", 1500);
	/// <summary>
	/// Weekend pack 2 doubles pack 1's amounts to 1500 and 100.
	/// </summary>
	public static readonly ABVariableInt WEEKEND_PACK_02_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack02.PremiumCurrency", 100);
	public static readonly ABVariableInt WEEKEND_PACK_02_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack02.SecondaryCurrency", 0);
	private static readonly string WEEKEND_PACK_02_PRODUCT_ID_DEFAULT = "offer.value.pack.three";
	public static readonly ABVariableString WEEKEND_PACK_02_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack02.ProductID", WEEKEND_PACK_02_PRODUCT_ID_DEFAULT);
	private static readonly string WEEKEND_PACK_02_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.six";
	public static readonly ABVariableString WEEKEND_PACK_02_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack02.DecoyProductID", WEEKEND_PACK_02_DECOY_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString WEEKEND_PACK_02_OFFER_VALUE = new ABVariableString("StarterPackSystem.WeekendPack02.OfferValue", "170%");
	public static readonly ABVariableString WEEKEND_PACK_02_OFFER_TEXT = new ABVariableString("StarterPackSystem.WeekendPack02.OfferText", "EXTRA");
	public static readonly ABVariableBool WEEKEND_PACK_02_ENABLED = new ABVariableBool("StarterPackSystem.WeekendPack02.Enabled", false);

	// Inventory Sale Pack 01

	public static readonly ABVariableInt INVENTORY_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.InventoryPack01.PrimaryCurrency", 150);
	/// <summary>
	/// Inventory pack: 150 primary and 20 premium, off by default. Its duration of 1 is far below
	/// the 72 of the starter and value packs. Its two id defaults follow the same static readonly
	/// ordering rule.
	/// </summary>
	public static readonly ABVariableInt INVENTORY_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.InventoryPack01.PremiumCurrency", 20);
	public static readonly ABVariableInt INVENTORY_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.InventoryPack01.SecondaryCurrency", 0);
	private static readonly string INVENTORY_PACK_01_PRODUCT_ID_DEFAULT = "offer.value.pack.two";
	public static readonly ABVariableString INVENTORY_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.InventoryPack01.ProductID", INVENTORY_PACK_01_PRODUCT_ID_DEFAULT);
	private static readonly string INVENTORY_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.five";
	public static readonly ABVariableString INVENTORY_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.InventoryPack01.DecoyProductID", INVENTORY_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
	public static readonly ABVariableString INVENTORY_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.InventoryPack01.OfferValue", "70%");
	public static readonly ABVariableString INVENTORY_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.InventoryPack01.OfferText", "EXTRA");
	public static readonly ABVariableFloat INVENTORY_PACK_01_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.InventoryPack01.DurationHours", 1);
	public static readonly ABVariableBool INVENTORY_PACK_01_ENABLED = new ABVariableBool("StarterPackSystem.InventoryPack01.Enabled", false);

	//// OFFERWALL

	public static readonly ABVariableInt FREE_COINS_HIGHLIGHT_THRESHOLD = new ABVariableInt("Offerwall.FreeCoinsHighlightThreshold", 10);
	public static readonly ABVariableInt FREE_PREMIUM_CURRENCY_HIGHLIGHT_THRESHOLD = new ABVariableInt("Offerwall.FreePremiumCurrencyHighlightThreshold", -1);

	/// <summary>
	/// Both offerwall tutorial switches default to false.
	/// </summary>
	public static readonly ABVariableBool OFFERWALL_TUTORIAL_ENABLED = new ABVariableBool("Offerwall.Tutorial.Enabled",
		false);

	public static readonly ABVariableBool OFFERWALL_TUTORIAL_FAKE_ENABLED = new ABVariableBool("Offerwall.Tutorial.FakeEnabled",
		false);

	//// SPECIAL SALES / BOOST DIALOG

	public static readonly ABVariableBool BOOST_SALE_ENABLED = new ABVariableBool("BoostDialogSystem.SaleEnabled", false);

	public static readonly ABVariableString BOOST_SALE_START_DATE = new ABVariableString("BoostDialogSystem.SaleDuration.StartDate", "2016-09-01T00:00:00");

	public static readonly ABVariableString BOOST_SALE_END_DATE = new ABVariableString("BoostDialogSystem.SaleDuration.EndDate", "2016-09-30T23:59:59");

	public static readonly ABVariableFloat BOOST_SALE_PERCENTAGE_VALUE = new ABVariableFloat("BoostDialogSystem.SalePercentage", 0.5f, 0);

	//// GLOBAL VIDEO LIMIT

	public static readonly ABVariableBool GLOBAL_VIDEO_LIMIT_ENABLED = new ABVariableBool("GlobalVideoLimit.Enabled", true);
	/// <summary>
	/// Count 3 and reset time 24, both with third argument 1.
	/// </summary>
	public static readonly ABVariableInt GLOBAL_VIDEO_LIMIT_COUNT = new ABVariableInt("GlobalVideoLimit.Count", 3, 1);
	public static readonly ABVariableFloat GLOBAL_VIDEO_LIMIT_RESET_TIME_HOURS = new ABVariableFloat("GlobalVideoLimit.ResetTimeHours", 24, 1);

	//// NOT ENOUGH CURRENCY ORDER

	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_CURRENCY = new ABVariableInt("NotEnoughCurrency.Priority.FortuneWheelCurrency", 1, 1);
	/// <summary>
	/// Not-enough-currency priorities default to 1, 2, 3, 5, 6, 7 and 8, and no entry uses 4.
	/// </summary>
	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SLOT_CURRENCY = new ABVariableInt("NotEnoughCurrency.Priority.SlotCurrency", 2, 1);
	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_VIDEO = new ABVariableInt("NotEnoughCurrency.Priority.FortuneWheelVideo", 3, 1);

	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SPECIAL_OFFER = new ABVariableInt("NotEnoughCurrency.Priority.SpecialOffer", 5, 1);
	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_QUICK_IAP = new ABVariableInt("NotEnoughCurrency.Priority.QuickIAP", 6, 1);

	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_TJ_OFFERWALL = new ABVariableInt("NotEnoughCurrency.Priority.Offerwall", 7, 1);
	public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_IS_OFFERWALL = new ABVariableInt("NotEnoughCurrency.Priority.ISOfferwall", 8, 1);

	//// WELCOME BACK UI - ORDER

	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SEASONAL_CONTENT = new ABVariableInt("WelcomeBack.Priority.SeasonalContent", 1);
	/// <summary>
	/// Welcome-back priorities run 1 to 8 without gaps or repeats, and none passes a third
	/// argument.
	/// </summary>
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_NEW_PRIZE_CONTENT = new ABVariableInt("WelcomeBack.Priority.NewPrizelineContent", 2);
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SPECIAL_PACKS = new ABVariableInt("WelcomeBack.Priority.SpecialPacks", 3);
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SPIN_WHEEL_VIDEO = new ABVariableInt("WelcomeBack.Priority.SpinWheelVideo", 4);
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_ADD_COINS_VIDEO = new ABVariableInt("WelcomeBack.Priority.AddCoinsVideo", 5);
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_DOUBLE_COIN_LIMIT = new ABVariableInt("WelcomeBack.Priority.DoubleCoinLimit", 6);
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_TJ_OFFERWALL = new ABVariableInt("WelcomeBack.Priority.TJOfferWall", 7);
	public static readonly ABVariableInt WELCOME_BACK_PRIORITY_IS_OFFERWALL = new ABVariableInt("WelcomeBack.Priority.ISOfferWall", 8);

	/// <summary>
	/// The add-coins video reward defaults to 20.
	/// </summary>
	public static readonly ABVariableInt WELCOME_BACK_ADD_COINS_VIDEO_REWARD_AMT = new ABVariableInt("WelcomeBack.AddCoins.Amount", 20);

	//// DAILY QUEST SYSTEM

	public static readonly ABVariableBool DAILY_QUEST_ENABLE_ACHIEVEMENTS = new ABVariableBool("DailyQuest.EnableAchievements", false);

	/// <summary>
	/// Finishing a quest costs 3 and unlocking one costs 10 by default.
	/// </summary>
	public static readonly ABVariableInt DAILY_QUEST_FINISH_COST = new ABVariableInt("DailyQuest.FinishCost", 3);
	public static readonly ABVariableInt DAILY_QUEST_UNLOCK_COST = new ABVariableInt("DailyQuest.UnlockCost", 10);

	//// DAILY GIFT SYSTEM

	public static readonly ABVariableBool DAILY_GIFT_ENABLED = new ABVariableBool("DailyGift.Enabled", true);
	/// <summary>
	/// The daily gift defaults on, unlocks at level 3 and resets every 24. Its reset time passes 0
	/// as third argument, where the mystery box and global video reset times pass 1.
	/// </summary>
	public static readonly ABVariableInt DAILY_GIFT_UNLOCK_LEVEL = new ABVariableInt("DailyGift.UnlockLevel", 3, 1);
	public static readonly ABVariableFloat DAILY_GIFT_RESET_TIME_HOURS = new ABVariableFloat("DailyGift.ResetTimeHours", 24, 0);

	//// TOAST UI SYSTEM

	// Global
	public static readonly ABVariableInt TOAST_GLOBAL_COOLDOWN                = new ABVariableInt("Toast.GlobalCooldownSec", 5);
	/// <summary>
	/// Toasts wait for level 2 and 30 after start by default, with a global cooldown of 5 between
	/// them.
	/// </summary>
	public static readonly ABVariableInt TOAST_GLOBAL_MIN_LEVEL               = new ABVariableInt("Toast.GlobalMinLevel", 2);
	public static readonly ABVariableInt TOAST_GLOBAL_DELAY_AFTER_APP_START   = new ABVariableInt("Toast.GlobalDelayAfterAppStartSec", 30);
	public static readonly ABVariableBool TOAST_GLOBAL_SHOW_CONFIRMATION      = new ABVariableBool("Toast.GlobalShowConfirmation", true);

	// Notification badge
	public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_SHOP_COOLDOWN              = new ABVariableFloat("Toast.NotificationBadge.Shop.CooldownSec", 300);
	/// <summary>
	/// All four badge cooldowns default to 300. They are declared as floats, unlike the int toast
	/// settings after them.
	/// </summary>
	public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_FREE_COINS_COOLDOWN       = new ABVariableFloat("Toast.NotificationBadge.FreeCoins.CooldownSec", 300);
	public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_SPIN_WHEEL_COOLDOWN       = new ABVariableFloat("Toast.NotificationBadge.FortuneWheel.CooldownSec", 300);
	public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_SEASONAL_PRIZE_COOLDOWN   = new ABVariableFloat("Toast.NotificationBadge.SeasonalPrize.CooldownSec", 300);

	/// <summary>
	/// Each toast type has a duration, a priority and a display cooldown. Priorities run 1 to 10 in
	/// declaration order. Durations are 30 except special offer and cross promo at 60, and display
	/// cooldowns are 12 or 4.
	/// </summary>
	public static readonly ABVariableInt TOAST_SPIN_WHEEL_DURATION                   = new ABVariableInt("Toast.FortuneWheel.DurationSec", 30);
	public static readonly ABVariableInt TOAST_SPIN_WHEEL_PRIORITY                   = new ABVariableInt("Toast.FortuneWheel.Priority", 1);
	public static readonly ABVariableInt TOAST_SPIN_WHEEL_DISPLAY_COOLDOWN           = new ABVariableInt("Toast.FortuneWheel.DisplayCooldown", 12);

	public static readonly ABVariableInt TOAST_GOBLET_REDEEM_DURATION                = new ABVariableInt("Toast.GobletRedeem.DurationSec", 30);
	public static readonly ABVariableInt TOAST_GOBLET_REDEEM_PRIORITY                = new ABVariableInt("Toast.GobletRedeem.Priority", 2);
	public static readonly ABVariableInt TOAST_GOBLET_REDEEM_DISPLAY_COOLDOWN        = new ABVariableInt("Toast.GobletRedeem.DisplayCooldown", 12);

	public static readonly ABVariableInt TOAST_CHIP_DOZER_UNLOCK_DURATION            = new ABVariableInt("Toast.ChipDozerUnlock.DurationSec", 30);
	public static readonly ABVariableInt TOAST_CHIP_DOZER_UNLOCK_PRIORITY            = new ABVariableInt("Toast.ChipDozerUnlock.Priority", 3);
	public static readonly ABVariableInt TOAST_CHIP_DOZER_UNLOCK_DISPLAY_COOLDOWN    = new ABVariableInt("Toast.ChipDozerUnlock.DisplayCooldown", 12);

	public static readonly ABVariableInt TOAST_SPECIAL_OFFER_DURATION                = new ABVariableInt("Toast.SpecialOffer.DurationSec", 60);
	public static readonly ABVariableInt TOAST_SPECIAL_OFFER_PRIORITY                = new ABVariableInt("Toast.SpecialOffer.Priority", 4);
	public static readonly ABVariableInt TOAST_SPECIAL_OFFER_DISPLAY_COOLDOWN        = new ABVariableInt("Toast.SpecialOffer.DisplayCooldown", 12);

	/// <summary>
	/// Free coins and free premium currency both use a display cooldown of 4.
	/// </summary>
	public static readonly ABVariableInt TOAST_FREE_COINS_DURATION                   = new ABVariableInt("Toast.FreeCoins.DurationSec", 30);
	public static readonly ABVariableInt TOAST_FREE_COINS_PRIORITY                   = new ABVariableInt("Toast.FreeCoins.Priority", 5);
	public static readonly ABVariableInt TOAST_FREE_COINS_DISPLAY_COOLDOWN           = new ABVariableInt("Toast.FreeCoins.DisplayCooldown", 4);

	public static readonly ABVariableInt TOAST_FREE_PREMIUM_CURRENCY_DURATION        = new ABVariableInt("Toast.FreePremiumCurrency.DurationSec", 30);
	public static readonly ABVariableInt TOAST_FREE_PREMIUM_CURRENCY_PRIORITY        = new ABVariableInt("Toast.FreePremiumCurrency.Priority", 6);
	public static readonly ABVariableInt TOAST_FREE_PREMIUM_CURRENCY_DISPLAY_COOLDOWN = new ABVariableInt("Toast.FreePremiumCurrency.DisplayCooldown", 4);

	public static readonly ABVariableInt TOAST_DAILY_QUESTS_DURATION                 = new ABVariableInt("Toast.DailyQuests.DurationSec", 30);
	public static readonly ABVariableInt TOAST_DAILY_QUESTS_PRIORITY                 = new ABVariableInt("Toast.DailyQuests.Priority", 7);
	public static readonly ABVariableInt TOAST_DAILY_QUESTS_DISPLAY_COOLDOWN         = new ABVariableInt("Toast.DailyQuests.DisplayCooldown", 12);

	public static readonly ABVariableInt TOAST_CROSS_PROMO_DURATION                  = new ABVariableInt("Toast.CrossPromo.DurationSec", 60);
	public static readonly ABVariableInt TOAST_CROSS_PROMO_PRIORITY                  = new ABVariableInt("Toast.CrossPromo.Priority", 8);
	public static readonly ABVariableInt TOAST_CROSS_PROMO_DISPLAY_COOLDOWN          = new ABVariableInt("Toast.CrossPromo.DisplayCooldown", 4);

	public static readonly ABVariableInt TOAST_CRAFTING_TREASURE_READY_DURATION      = new ABVariableInt("Toast.CraftingTreasureReady.DurationSec", 30);
	public static readonly ABVariableInt TOAST_CRAFTING_TREASURE_READY_PRIORITY      = new ABVariableInt("Toast.CraftingTreasureReady.Priority", 9);
	public static readonly ABVariableInt TOAST_CRAFTING_TREASURE_READY_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CraftingTreasureReady.DisplayCooldown", 4);

	public static readonly ABVariableInt TOAST_DAILY_GIFT_DURATION                   = new ABVariableInt("Toast.DailyGift.DurationSec", 30);
	public static readonly ABVariableInt TOAST_DAILY_GIFT_PRIORITY                   = new ABVariableInt("Toast.DailyGift.Priority", 10);
	public static readonly ABVariableInt TOAST_DAILY_GIFT_DISPLAY_COOLDOWN           = new ABVariableInt("Toast.DailyGift.DisplayCooldown", 12);

	/// <summary>
	/// The giant coin toast requires 50 items, and level-up toasts are off by default.
	/// </summary>
	public static readonly ABVariableInt TOAST_GIANT_COIN_MIN_ITEMS                  = new ABVariableInt("Toast.GiantCoin.MinItems", 50);
	public static readonly ABVariableBool TOAST_LEVEL_UP_ENABLED                     = new ABVariableBool("Toast.LevelUp.Enabled", false);

	//// PRIZE LINE / PRIZE RUBBERBANDING

	public static readonly ABVariableFloat PRIZE_COMMON_WEIGHT = new ABVariableFloat("Prizes.Weights.CommonWeightMultiplier", 10f);
	/// <summary>
	/// Rarity multipliers 10, 5, 2 and 1 make common ten times super rare. Their sum is 18, and
	/// common is 10/18 ≈ 56% of it.
	/// </summary>
	public static readonly ABVariableFloat PRIZE_UNCOMMON_WEIGHT = new ABVariableFloat("Prizes.Weights.UncommonWeightMultiplier", 5);
	public static readonly ABVariableFloat PRIZE_RARE_WEIGHT = new ABVariableFloat("Prizes.Weights.RareWeightMultiplier", 2);
	public static readonly ABVariableFloat PRIZE_SUPER_RARE_WEIGHT = new ABVariableFloat("Prizes.Weights.SuperRareWeightMultiplier", 1);

	/// <summary>
	/// Both rubberbanding switches default to false.
	/// </summary>
	public static readonly ABVariableBool PRIZELINE_RUBBERBANDING_ENABLED = new ABVariableBool("PrizelineRubberbandingEnabled",
		false);

	public static readonly ABVariableBool SPECIAL_COIN_RUBBERBANDING_ENABLED = new ABVariableBool("SpecialCoinRubberbandingEnabled",
		false);

	//// COIN WEIGHT AGENT SYSTEM

	public static readonly ABVariableFloat COIN_WEIGHT_REDUCTION_FACTOR = new ABVariableFloat("CoinWeightReductionFactor", 2);
	/// <summary>
	/// Reduction factor 2, increase percent 0.1 and increase constant 5, all floats.
	/// </summary>
	public static readonly ABVariableFloat COIN_WEIGHT_INCREASE_PERCENT = new ABVariableFloat("CoinWeightIncreasePercent", 0.1f);
	public static readonly ABVariableFloat COIN_WEIGHT_INCREASE_CONSTANT = new ABVariableFloat("CoinWeightIncreaseConstant", 5f);

	//// GAME BALANCE

	public static readonly ABVariableBool GAME_BALANCE_COIN_WALL_RULES = new ABVariableBool("GameBalance.CoinWallRules", false);
	/// <summary>
	/// The coin threshold of 1000000 fits within int range; the coin-wall rules switch defaults
	/// off.
	/// </summary>
	public static readonly ABVariableInt GAME_BALANCE_COIN_THRESHOLD = new ABVariableInt("GameBalance.CoinThreshold", 1000000);
	/// <summary>
	/// Default 0 with extra arguments -30 and 0, so the default equals the upper of the two.
	/// </summary>
	public static readonly ABVariableFloat GAME_BALANCE_BOX_COLLIDER_CHANCE_MODIFIER = new ABVariableFloat("GameBalance.CoinBoxColliderChanceModifier", 0, -30f, 0);
	/// <summary>
	/// Default -2 with extra arguments -2 and 0, so here the default equals the lower of the two.
	/// </summary>
	public static readonly ABVariableFloat GAME_BALANCE_COIN_TRANSFORM_Z_LOWER_BOUND = new ABVariableFloat("GameBalance.CoinTransformZLowerBound", -2f, -2f, 0);

	//// COIN WEIGHTS

	// Initial Weights
	public static readonly ABVariableFloat COIN_WEIGHT_BLUE_INITIAL = new ABVariableFloat("CoinWeights.Blue.Initial", 50);
	/// <summary>
	/// Initial weights are 50 for each coin except Dollar at 25. Keys follow
	/// COIN_WEIGHT_STRING_FORMAT, e.g. "CoinWeights.Wheel.Initial".
	/// </summary>
	public static readonly ABVariableFloat COIN_WEIGHT_DOLLAR_INITIAL = new ABVariableFloat("CoinWeights.Dollar.Initial", 25f);
	public static readonly ABVariableFloat COIN_WEIGHT_GIFT_INITIAL = new ABVariableFloat("CoinWeights.Gift.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_RED_INITIAL = new ABVariableFloat("CoinWeights.Red.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_SILVER_INITIAL = new ABVariableFloat("CoinWeights.Silver.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_SILVER_BURST_INITIAL = new ABVariableFloat("CoinWeights.SilverBurst.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_WALL_INITIAL = new ABVariableFloat("CoinWeights.Wall.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_XP_INITIAL = new ABVariableFloat("CoinWeights.XP.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_SCRATCH_OFF_INITIAL = new ABVariableFloat("CoinWeights.ScratchOff.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_QUEST_INITIAL = new ABVariableFloat("CoinWeights.Quest.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_WHEEL_INITIAL = new ABVariableFloat("CoinWeights.Wheel.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_GHOST_INITIAL = new ABVariableFloat("CoinWeights.Ghost.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_MOON_INITIAL = new ABVariableFloat("CoinWeights.Moon.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_SLOTS_INITIAL = new ABVariableFloat("CoinWeights.Slots.Initial", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_CHIP_STACK_INITIAL = new ABVariableFloat("CoinWeights.ChipStack.Initial", 50);

	// Max Weights
	public static readonly ABVariableFloat COIN_WEIGHT_BLUE_MAX = new ABVariableFloat("CoinWeights.Blue.Max", 500);
	/// <summary>
	/// Max weights are 500 except Dollar at 50. Other coins may grow tenfold from their initial 50,
	/// Dollar only twofold from 25.
	/// </summary>
	public static readonly ABVariableFloat COIN_WEIGHT_DOLLAR_MAX = new ABVariableFloat("CoinWeights.Dollar.Max", 50);
	public static readonly ABVariableFloat COIN_WEIGHT_GIFT_MAX = new ABVariableFloat("CoinWeights.Gift.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_RED_MAX = new ABVariableFloat("CoinWeights.Red.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_SILVER_MAX = new ABVariableFloat("CoinWeights.Silver.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_SILVER_BURST_MAX = new ABVariableFloat("CoinWeights.SilverBurst.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_WALL_MAX = new ABVariableFloat("CoinWeights.Wall.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_XP_MAX = new ABVariableFloat("CoinWeights.XP.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_SCRATCH_OFF_MAX = new ABVariableFloat("CoinWeights.ScratchOff.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_QUEST_MAX = new ABVariableFloat("CoinWeights.Quest.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_WHEEL_MAX = new ABVariableFloat("CoinWeights.Wheel.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_GHOST_MAX = new ABVariableFloat("CoinWeights.Ghost.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_MOON_MAX = new ABVariableFloat("CoinWeights.Moon.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_SLOTS_MAX = new ABVariableFloat("CoinWeights.Slots.Max", 500);
	public static readonly ABVariableFloat COIN_WEIGHT_CHIP_STACK_MAX = new ABVariableFloat("CoinWeights.ChipStack.Max", 500);

	//// PHYSICS

	public static readonly ABVariableFloat FIXED_DELTA_TIME = new ABVariableFloat("Physics.FixedTimeStep", FIXED_DELTA_TIME_DEFAULT,
		FIXED_DELTA_TIME_MIN, FIXED_DELTA_TIME_MAX);

	//// MYSTERY BOXES

	public static readonly ABVariableInt MYSTERY_BOX_UNLOCK_LEVEL = new ABVariableInt("MysteryBox.Other.UnlockLevel", 4, 1);

	/// <summary>
	/// The mystery box resets every 24, with a collection limit of 3 and a coin-drop cooldown of
	/// 80, and unlocks at level 4.
	/// </summary>
	public static readonly ABVariableFloat MYSTERY_BOX_RESET_TIMEHOURS = new ABVariableFloat("MysteryBox.Other.ResetTimeHours", 24, 1f);

	public static readonly ABVariableInt MYSTERY_BOX_COLLECTION_LIMIT = new ABVariableInt("MysteryBox.Other.CollectionLimit", 3, 1);

	public static readonly ABVariableInt MYSTERY_BOX_COIN_DROP_COOLDOWN = new ABVariableInt("MysteryBox.Other.CoinDropCooldown", 80, 1);

	// Mystery Box Weights

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_PREMIUM_CURRENCY = new ABVariableInt("MysteryBox.Weights.PremiumCurrency",
		20, 0);

	/// <summary>
	/// Weights for the eleven reward kinds are 20 for each currency, 10 for crafting keys and 4 for
	/// each of the other eight, 82 in all. With defaults, premium currency is 20/82 ≈ 24% of that
	/// total.
	/// </summary>
	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_PRIMARY_CURRENCY = new ABVariableInt("MysteryBox.Weights.PrimaryCurrency",
		20, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_COIN_WALL = new ABVariableInt("MysteryBox.Weights.CoinWall",
		4, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_GIANT_COIN = new ABVariableInt("MysteryBox.Weights.GiantCoin",
		4, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_COIN_SHOWER = new ABVariableInt("MysteryBox.Weights.CoinShower",
		4, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_GIFT_COIN = new ABVariableInt("MysteryBox.Weights.GiftCoin",
		4, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_SILVER_BURST = new ABVariableInt("MysteryBox.Weights.SilverBurst",
		4, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_FULL_MOON = new ABVariableInt("MysteryBox.Weights.FullMoon",
		4, 0);

	/// <summary>
	/// The key segment "WheelTokens" differs from the field name's WHEEL_SPINS, and the matching
	/// amount variable uses the same key segment.
	/// </summary>
	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_WHEEL_SPINS = new ABVariableInt("MysteryBox.Weights.WheelTokens",
		4, 0);

	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_QUEST_TOKENS = new ABVariableInt("MysteryBox.Weights.QuestTokens",
		4, 0);

	/// <summary>
	/// Crafting keys weigh 10 and default to an amount of 5, the largest amount after primary
	/// currency's 10.
	/// </summary>
	public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_CRAFTING_KEYS = new ABVariableInt("MysteryBox.Weights.CraftingKeys",
		10, 0);

	// Mystery Box Amounts

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_PREMIUM_CURRENCY = new ABVariableInt("MysteryBox.Amounts.PremiumCurrency",
		3, 0);

	/// <summary>
	/// Amounts cover the same eleven names as the weights: 10 primary, 3 premium, 5 crafting keys
	/// and 1 of each other reward.
	/// </summary>
	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_PRIMARY_CURRENCY = new ABVariableInt("MysteryBox.Amounts.PrimaryCurrency",
		10, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_COIN_WALL = new ABVariableInt("MysteryBox.Amounts.CoinWall",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_GIANT_COIN = new ABVariableInt("MysteryBox.Amounts.GiantCoin",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_COIN_SHOWER = new ABVariableInt("MysteryBox.Amounts.CoinShower",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_GIFT_COIN = new ABVariableInt("MysteryBox.Amounts.GiftCoin",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_SILVER_BURST = new ABVariableInt("MysteryBox.Amounts.SilverBurst",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_FULL_MOON = new ABVariableInt("MysteryBox.Amounts.FullMoon",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_WHEEL_SPINS = new ABVariableInt("MysteryBox.Amounts.WheelTokens",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_QUEST_TOKENS = new ABVariableInt("MysteryBox.Amounts.QuestTokens",
		1, 0);

	public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_CRAFTING_KEYS = new ABVariableInt("MysteryBox.Amounts.CraftingKeys",
		5, 0);

	//// SPIN WHEEL

	public static readonly ABVariableInt SPIN_WHEEL_UNLOCK_LEVEL = new ABVariableInt("FortuneWheel.UnlockLevel", 6);

	/// <summary>
	/// The wheel unlocks at level 6 and resets every 18.
	/// </summary>
	public static readonly ABVariableFloat SPIN_WHEEL_RESET_TIME_HOURS = new ABVariableFloat("FortuneWheel.ResetTimeHours", 18f);

	// Section 00

	public static readonly ABVariableString SPIN_WHEEL_SECTION_00_TYPE = new ABVariableString("FortuneWheel.Rewards.Section00.Type", "PrimaryCurrency");

	/// <summary>
	/// Section weights across all twelve sections sum to 100 with defaults, so each weight reads as
	/// a percent. This 250 primary-currency section has weight 1, or 1%.
	/// </summary>
	public static readonly ABVariableInt SPIN_WHEEL_SECTION_00_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section00.Value", 250);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_00_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section00.Weight", 1);

	// Section 01

	public static readonly ABVariableString SPIN_WHEEL_SECTION_01_TYPE = new ABVariableString("FortuneWheel.Rewards.Section01.Type", "PremiumCurrency");

	/// <summary>
	/// Two premium at weight 16, tied with Section03 for the largest weight on the wheel.
	/// </summary>
	public static readonly ABVariableInt SPIN_WHEEL_SECTION_01_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section01.Value", 2);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_01_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section01.Weight", 16);

	// Section 02

	public static readonly ABVariableString SPIN_WHEEL_SECTION_02_TYPE = new ABVariableString("FortuneWheel.Rewards.Section02.Type", "WheelToken");

	/// <summary>
	/// WheelToken here and QuestToken in Section08 are the only non-currency types, and both
	/// sections weigh 2.
	/// </summary>
	public static readonly ABVariableInt SPIN_WHEEL_SECTION_02_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section02.Value", 2);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_02_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section02.Weight", 2);

	// Section 03

	public static readonly ABVariableString SPIN_WHEEL_SECTION_03_TYPE = new ABVariableString("FortuneWheel.Rewards.Section03.Type", "PrimaryCurrency");

	/// <summary>
	/// Ten primary at weight 16.
	/// </summary>
	public static readonly ABVariableInt SPIN_WHEEL_SECTION_03_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section03.Value", 10);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_03_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section03.Weight", 16);

	// Section 04

	public static readonly ABVariableString SPIN_WHEEL_SECTION_04_TYPE = new ABVariableString("FortuneWheel.Rewards.Section04.Type", "PremiumCurrency");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_04_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section04.Value", 5);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_04_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section04.Weight", 5);

	// Section 05

	public static readonly ABVariableString SPIN_WHEEL_SECTION_05_TYPE = new ABVariableString("FortuneWheel.Rewards.Section05.Type", "PrimaryCurrency");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_05_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section05.Value", 5);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_05_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section05.Weight", 11);

	// Section 06

	public static readonly ABVariableString SPIN_WHEEL_SECTION_06_TYPE = new ABVariableString("FortuneWheel.Rewards.Section06.Type", "PremiumCurrency");

	/// <summary>
	/// Fifty premium is the wheel's largest premium prize. It shares the smallest weight, 1, with
	/// Section00's 250 primary.
	/// </summary>
	public static readonly ABVariableInt SPIN_WHEEL_SECTION_06_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section06.Value", 50);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_06_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section06.Weight", 1);

	// Section 07

	public static readonly ABVariableString SPIN_WHEEL_SECTION_07_TYPE = new ABVariableString("FortuneWheel.Rewards.Section07.Type", "PrimaryCurrency");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_07_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section07.Value", 20);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_07_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section07.Weight", 15);

	// Section 08

	public static readonly ABVariableString SPIN_WHEEL_SECTION_08_TYPE = new ABVariableString("FortuneWheel.Rewards.Section08.Type", "QuestToken");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_08_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section08.Value", 1);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_08_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section08.Weight", 2);

	// Section 09

	public static readonly ABVariableString SPIN_WHEEL_SECTION_09_TYPE = new ABVariableString("FortuneWheel.Rewards.Section09.Type", "PremiumCurrency");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_09_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section09.Value", 3);

	/// <summary>
	/// Three premium at weight 15, equal to Section07's 20 primary.
	/// </summary>
	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_09_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section09.Weight", 15);

	// Section 10

	public static readonly ABVariableString SPIN_WHEEL_SECTION_10_TYPE = new ABVariableString("FortuneWheel.Rewards.Section10.Type", "PrimaryCurrency");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_10_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section10.Value", 25);

	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_10_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section10.Weight", 8);

	// Section 11

	public static readonly ABVariableString SPIN_WHEEL_SECTION_11_TYPE = new ABVariableString("FortuneWheel.Rewards.Section11.Type", "PremiumCurrency");

	public static readonly ABVariableInt SPIN_WHEEL_SECTION_11_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section11.Value", 4);

	/// <summary>
	/// Sections 10 and 11 close the wheel at weight 8 each. The total across Section00 to Section11
	/// is 1+16+2+16+5+11+1+15+2+15+8+8 = 100.
	/// </summary>
	public static readonly ABVariableFloat SPIN_WHEEL_SECTION_11_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section11.Weight", 8);

	//// CRAFTING SYSTEM

	public static readonly ABVariableInt CRAFTING_SYSTEM_UNLOCK_LEVEL = new ABVariableInt("Crafting.UnlockLevel", 8, 1);

	/// <summary>
	/// The key spawn min of 12 stays below the max of 20 with defaults; both pass 1 as third
	/// argument.
	/// </summary>
	public static readonly ABVariableInt CRAFTING_SYSTEM_COIN_DROP_KEY_SPAWN_MIN = new ABVariableInt("Crafting.CoinDrop.KeySpawn.Min", 12, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_COIN_DROP_KEY_SPAWN_MAX = new ABVariableInt("Crafting.CoinDrop.KeySpawn.Max", 20, 1);

	/// <summary>
	/// Key purchase costs rise 10, 20, 30, 50 by rarity while reward amounts fall 10, 4, 3, 1. Per
	/// key, that is 1 for common, 5 for uncommon, 10 for rare and 50 for super rare.
	/// </summary>
	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_COMMON = new ABVariableInt("Crafting.KeyPurchase.Common.Cost",
		10, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_UNCOMMON = new ABVariableInt("Crafting.KeyPurchase.Uncommon.Cost",
		20, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_RARE = new ABVariableInt("Crafting.KeyPurchase.Rare.Cost",
		30, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_SUPER_RARE = new ABVariableInt("Crafting.KeyPurchase.SuperRare.Cost",
		50, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_COMMON = new ABVariableInt("Crafting.KeyPurchase.Common.RewardAmount",
		10, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_UNCOMMON = new ABVariableInt("Crafting.KeyPurchase.Uncommon.RewardAmount",
		4, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_RARE = new ABVariableInt("Crafting.KeyPurchase.Rare.RewardAmount",
		3, 1);

	public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_SUPER_RARE = new ABVariableInt("Crafting.KeyPurchase.SuperRare.RewardAmount",
		1, 1);

	// Chest Quests

	public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_KEY = new ABVariableArrayInt("Crafting.Chest.Cost.Key",
		new int[] { 10, 0, 0, 0 });

	/// <summary>
	/// Each chest cost is a four-element int array, and positions are read the same way across the
	/// five chests. For example, the rare prize chest costs 9, 0, 2, 1.
	/// </summary>
	public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_BOOST = new ABVariableArrayInt("Crafting.Chest.Cost.Boost",
		new int[] { 15, 0, 3, 0 });

	/// <summary>
	/// RareBoost and RarePrize are the only chest arrays with a nonzero last element, and both end
	/// in 1.
	/// </summary>
	public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_RARE_BOOST = new ABVariableArrayInt("Crafting.Chest.Cost.RareBoost",
		new int[] { 0, 6, 3, 1 });

	public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_PRIZE = new ABVariableArrayInt("Crafting.Chest.Cost.Prize",
		new int[] { 6, 3, 0, 0 });

	public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_RARE_PRIZE = new ABVariableArrayInt("Crafting.Chest.Cost.RarePrize",
		new int[] { 9, 0, 2, 1 });

	// Key

	public static readonly ABVariableFloat CRAFTING_KEY_CHEST_WEIGHT_UNCOMMON = new ABVariableFloat("ChestReward.Crafting.NormalKeyChest.CraftingKey.Uncommon",
		200f);

	/// <summary>
	/// Key chest weights 200, 40 and 0: with SuperRare at 0, only Uncommon and Rare remain, at 5 to
	/// 1.
	/// </summary>
	public static readonly ABVariableFloat CRAFTING_KEY_CHEST_WEIGHT_RARE = new ABVariableFloat("ChestReward.Crafting.NormalKeyChest.CraftingKey.Rare",
		40f);

	public static readonly ABVariableFloat CRAFTING_KEY_CHEST_WEIGHT_SUPER_RARE = new ABVariableFloat("ChestReward.Crafting.NormalKeyChest.CraftingKey.SuperRare",
		0f);

	///// CLOUDSAVE

	public static readonly ABVariableInt CLOUD_SAVE_AUTO_POST_HEARTBEAT = new ABVariableInt("Cloudsave.HeartBeatDuration",
		300);

	///// METRICS

	public static readonly ABVariableBool METRICS_HEARTBEAT_ENABLED = new ABVariableBool("CoreTech.Metrics.HeartbeatEnabled",
		true);

	///// DLC

	public static readonly ABVariableBool DLC_DEBUG_SKIP_AUTO_DOWNLOAD = new ABVariableBool("DLC.Debug.SkipAutoDownload",
		false);

	///// LEANPLUM / METRICS ORDER

	public static readonly ABVariableBool LEANPLUM_METRICS_ENABLED = new ABVariableBool("SendLeanplumMetrics",
		true);

	public static readonly ABVariableString LEANPLUM_DISABLED_EVENTS = new ABVariableString("DisabledMetricEvents",
		string.Empty);

	/// <summary>
	/// Both random sampling thresholds default to 100, and their keys differ only in the final
	/// segment.
	/// </summary>
	public static readonly ABVariableInt RANDOM_SAMPLING_THRESHOLD_LEANPLUM = new ABVariableInt("CoreTech.Metrics.RandomSamplingThreshold.Leanplum",
		100);

	public static readonly ABVariableInt RANDOM_SAMPLING_THRESHOLD_GCMETRICS = new ABVariableInt("CoreTech.Metrics.RandomSamplingThreshold.GCMetrics",
		100);

	//// CROSS PROMO

	public static readonly ABVariableString CROSS_PROMO_VERSION = new ABVariableString("CrossPromo.CrossPromoVersion", "2-01");
	private const string WATERFALL_DEFAULTS = "CrossPromo_CDToast_T2R,CrossPromo_CDToast_CDV";

	public static readonly ABVariableArrayString CROSS_PROMO_CAMPAIGN_WATERFALL = new ABVariableArrayString("CrossPromo.CrossPromoCampaignWaterfall", new string[] { "CrossPromo_CDToast_T2R,CrossPromo_CDToast_CDV" });

	//// FEEDBACK

	public static readonly ABVariableInt FEEDBACK_FAIL_LIMIT = new ABVariableInt("Feedback.FailLimit", 3);

	public static readonly ABVariableString FEEDBACK_RECIPIENT_EMAIL = new ABVariableString("Feedback.RecipientEmail", string.Empty);

	public static readonly ABVariableString FEEDBACK_SENDER_EMAIL = new ABVariableString("Feedback.SenderEmail", "feedback@mail.example");

	public static readonly ABVariableString FEEDBACK_SENDER_HOST = new ABVariableString("Feedback.SenderHost", "email-smtp.us-east-1.amazonaws.com");

	public static readonly ABVariableString FEEDBACK_SENDER_PASSWORD = new ABVariableString("Feedback.SenderPassword", string.Empty);

	public static readonly ABVariableInt FEEDBACK_SENDER_PORT = new ABVariableInt("Feedback.SenderPort", 587);

	public static readonly ABVariableString FEEDBACK_SENDER_USER_NAME = new ABVariableString("Feedback.SenderUserName", string.Empty);

	//////// GUTS

	private static bool s_initialize_called = false;
	
	/// <summary>
	/// Only the first call sets the flag; later calls return at once. Reading s_initialize_called
	/// forces the class's static field initializers to have run first, so after any call every
	/// variable declared above exists.
	/// </summary>
	public static void initialize()
	{
		if(s_initialize_called)
		{
			return;
		}
		s_initialize_called = true;
	}
	
	//////// GETTERS

	// Returns slot spin cost according to an ID
	public static int get_slot_spin_cost(string id)
	{
		// Plain ordinal string equality picks the tier. Any other id, including null, a lowercase
		// "slotspinstier2" or a "SlotSpinsTier4", falls through to the tier-1 cost, 3 by default,
		// rather than failing.
		if (id == SLOT_SPINS_TIER_1_KEY) { return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_1.Value; }
		else if (id == SLOT_SPINS_TIER_2_KEY)	{ return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_2.Value; }
		else if (id == SLOT_SPINS_TIER_3_KEY) { return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_3.Value; }
		else { return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_1.Value; }
	}

	//////// BASE FUNCTIONS

	public static ABVariableBase find(string name)
	{
		// Forwards to ABVariableBase.find, so the result may be any ABVariable subtype and callers
		// cast it themselves.
		return ABVariableBase.find(name);
	}

	/// <summary>
	/// The typed lookups share one pattern: find by key, cast with as, then return Value on a match
	/// or the fallback otherwise. A missing key and a key of another type both end in the fallback.
	/// For example, get_bool("DozerDollarCostMultiplier") yields false because that key holds an
	/// ABVariableFloat.
	/// </summary>
	public static bool get_bool(string name, bool? on_fail_value = null)
	{
		ABVariableBool ab_var = ABVariableBase.find(name) as ABVariableBool;
		if(ab_var != null)
		{
			return ab_var.Value;
		}

		// GetValueOrDefault turns an omitted fallback into false. A caller therefore cannot tell a
		// stored false from a miss unless it passes true as the fallback.
		return on_fail_value.GetValueOrDefault();
	}

	/// <summary>
	/// A key holding an ABVariableFloat is not converted: get_int("Physics.FixedTimeStep") returns
	/// the fallback, not 0.027 truncated.
	/// </summary>
	public static int get_int(string name, int? on_fail_value = null)
	{
		ABVariableInt ab_var = ABVariableBase.find(name) as ABVariableInt;
		if(ab_var != null)
		{
			return ab_var.Value;
		}

		// With no fallback given, a miss returns 0.
		return on_fail_value.GetValueOrDefault();
	}

	/// <summary>
	/// Only ABVariableFloat matches, so an integer setting such as "Regen.OnlineRegenBase" returns
	/// the fallback here instead of 30.
	/// </summary>
	public static float get_float(string name, float? on_fail_value = null)
	{
		ABVariableFloat ab_var = ABVariableBase.find(name) as ABVariableFloat;
		if(ab_var != null)
		{
			return ab_var.Value;
		}
			
		// An omitted fallback gives 0f on a miss.
		return on_fail_value.GetValueOrDefault();
	}

	/// <summary>
	/// Reference-type version: with no fallback, a miss returns null, so callers that use the
	/// result as text pass one.
	/// </summary>
	public static string get_string(string name, string on_fail_value = null)
	{
		ABVariableString ab_var = ABVariableBase.find(name) as ABVariableString;
		if(ab_var != null)
		{
			return ab_var.Value;
		}
		
		return on_fail_value;
	}

	/// <summary>
	/// A miss returns the fallback array reference itself, null by default. An empty default, such
	/// as the out-of-coins waterfall, still counts as a hit and is returned.
	/// </summary>
	public static string[] get_string_array(string name, string[] on_fail_value = null)
	{
		ABVariableArrayString ab_var = ABVariableBase.find(name) as ABVariableArrayString;
		if(ab_var != null)
		{
			return ab_var.Value;
		}
		
		return on_fail_value;
	}

	/// <summary>
	/// get_int_array("Regen.MachineTwo.CoinRegenLimit") matches an ABVariableArrayInt declared
	/// above. "Crafting.KeyPurchase.Common.Cost" is a single ABVariableInt and yields the fallback.
	/// </summary>
	public static int[] get_int_array(string name, int[] on_fail_value = null)
	{
		ABVariableArrayInt ab_var = ABVariableBase.find(name) as ABVariableArrayInt;
		if(ab_var != null)
		{
			return ab_var.Value;
		}
		
		return on_fail_value;
	}

	/// <summary>
	/// Matches only ABVariableArrayFloat, the type of the scratch-off standard table weights; the
	/// separate ABVariableFloat outcome weights do not match.
	/// </summary>
	public static float[] get_float_array(string name, float[] on_fail_value = null)
	{
		ABVariableArrayFloat ab_var = ABVariableBase.find(name) as ABVariableArrayFloat;
		if(ab_var != null)
		{
			return ab_var.Value;
		}
		
		return on_fail_value;
	}

	/// <summary>
	/// None of the variables declared in this class is an ABVariableArrayBool.
	/// </summary>
	public static bool[] get_bool_array(string name, bool[] on_fail_value = null)
	{
		ABVariableArrayBool ab_var = ABVariableBase.find(name) as ABVariableArrayBool;
		if(ab_var != null)
		{
			return ab_var.Value;
		}
		
		// Same null-default fallback as the other array getters.
		return on_fail_value;
	}
}
