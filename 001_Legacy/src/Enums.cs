/// <summary>
/// Declares shared game enumerations for animation states, quests, shop sources, resource changes
/// and rarities; many reserve an Invalid member at 0 or -1 to mark an unset value, and the rest
/// number upward from it.
/// </summary>
public enum ScratchOffBackdropAnimationType
{
	Invalid = 0,

	Intro,
	Outro,
	Shuffle,
	Idle,
	Collect,
	DoublePointsIdle,
	DoublePointsCollect,
}

public enum QuestType
{
	/// <summary>
	/// With Invalid at -1, Shake takes 0, so default(QuestType) is Shake rather than Invalid.
	/// </summary>
	Invalid = -1,

	Shake,
	MysteryBoxCollect,
	PrizeCollect,
	Boost,
	FortuneWheel,
	CoinDrop,
	CoinCollect,
	PrizeCollectNoGutters,
	PuzzleCollect,
	SpinSlotMachine,
	CollectChipStacks,
	Roll,
	CollectGhostCoins,
	CollectScratchOffCoins,
	OpenRewardedChests,
	CollectCraftingKeys,
};

public enum SlotMachineAnimationEndType
{
	Invalid = 0,

	Default,
	Anticipation01,
	Anticipation02,
}

public enum ScratchOffChestAnimationType
{
	Invalid = 0,

	Spawn,
	IncreaseLevel,
	DisplayReplayOptions,
	ReplayToClaim,
	MaxTierClaim,
	ReturnClaim,
	OpenChest,
	ChestIdle,
	ChestPulse,
};

public enum ShopDisplaySource
{
	HUDCoinShopButton = 0,
	MenuShopButton,
	CoinCounterButton,
	PremiumCounterButton,
	SlotMachine,
	AutoOpen,
	OfferPackToast,
	BonusDialog,
	BonusConfirmation,
	SpinPurchase,
	NotEnoughCurrency,
	DailyQuestPremiumCounter,
	/// <summary>
	/// Invalid is listed last but set explicitly to -1; the others still number from 0, so
	/// HUDCoinShopButton is the default and DailyQuestPremiumCounter is 11.
	/// </summary>
	Invalid = -1,
};

public enum SlotMachineZoomInType
{
	Invalid = 0,

	Default,
	Anticipation,
}

public enum SortType
{
	None = 0,
	DisplayName,
	UniqueID,
	Weight,
}

public enum ShopProductType
{
	Invalid = 0,

	PrimaryCurrencyOne,
	PrimaryCurrencyTwo,
	PrimaryCurrencyThree,
	PrimaryCurrencyFour,
	PremiumCurrencyOne,
	PremiumCurrencyTwo,
	PremiumCurrencyThree,
}

public enum SeasonalContentThemeType
{
	Invalid = 0,

	Theme01,
	Theme02,
	Theme03,
	Theme04,
	Theme05,
	Theme06,
	Theme07,
	Theme08,
	Theme09,
	Theme10,
	Theme11,
	Theme12,
	Theme13,
}

public enum OfferWallPlacement
{
	Invalid = -1,

	/// <summary>
	/// Coin placements occupy 0 to 8 and premium-currency placements 100 to 106, each group
	/// starting with an Index member at its base value.
	/// </summary>
	FreeCoinsIndex = 0,
	DebugFreeCoins = 1,
	MenuFreeCoins = 2,
	OutOfCurrencyFreeCoins = 3,
	WelcomeBackFreeCoins = 4,
	ShopFreeCoins = 5,
	HudFreeCoins = 6,
	ToastFreeCoins = 7,
	TreasureFreeCoins = 8,
	FreePremiumCurrencyIndex = 100,
	DebugFreePremiumCurrency = 101,
	MenuFreePremiumCurrency = 102,
	OutOfCurrencyFreePremiumCurrency = 103,
	WelcomeBackFreePremiumCurrency = 104,
	ShopFreePremiumCurrency = 105,
	ToastFreePremiumCurrency = 106,
};

public enum PlayerResourceChangeType
{
	/// <summary>
	/// No Invalid member: Debug is 0 and so the default, and the rest number in sequence, so
	/// inserting a member shifts every later value.
	/// </summary>
	Debug = 0,
	CoinDrop,
	RegenOnline,
	RegenOffline,
	SellPrize,
	Tutorial,
	ItemCoin,
	InAppPurchase,
	GameCenter,
	OfferWall,
	IncentiveAd,
	CasinoMachineSetup,
	DailyGift,
	MysteryBox,
	JackpotDice,
	Puzzle,
	SpinWheel,
	SeasonalMiniGameGiftHunt,
	AddCoinsIncentive,
	CraftingKeyPurchase,
	ItemKey,
	TradeIn,
	Reward,
	CraftingRewardPurchase,
	DailyQuest,
	SeasonalEventEnded,
	ScratchOff,
	PuzzlePieceReward,
	MiniGameConsumable,
	KompuGacha,
	FreePremiumFTUE,
	Notification,
	ActivateBonusItem,
	FullMoonModeTime,
	DailyQuestFinishNow,
	DailyQuestUnlock,
	SpawnPuzzlePiece,
	UnlockPuzzleBoard,
	UnlockPrizeLineTier,
	BoostPurchase,
	ImpulseSavePuzzlePiece,
	ImpulseSpawnPuzzlePiece,
	PuzzleBoardReward,
	SpecialCoin,
}

public enum PlayerResourceType
{
	Invalid = 0,

	PrimaryCurrency,
	PremiumCurrency,
	SpinWheelPrizes,
	SpinWheelSpins,
	QuestTokens,
	SeasonalPoints,
	CraftingItemCommon,
	CraftingItemUncommon,
	CraftingItemRare,
	CraftingItemSuperRare,
	ScratchOffTokens,
}

public enum RewardedChestSource
{
	/// <summary>
	/// PendingRewardsLoaded sits at -1, outside the run ScratchOff to IAP, which is 0 to 3.
	/// </summary>
	PendingRewardsLoaded = -1,
	ScratchOff = 0,
	DailyQuest,
	Crafting,
	IAP,
}

public enum ScreenType
{
	/// <summary>
	/// Values are explicit and not contiguous: 5 to 7 are unused and Quit is 8.
	/// </summary>
	Invalid = 0,
	Main = 1,
	Puzzle = 2,
	Prize = 3,
	Welcome = 4,
	Quit = 8,
}

public enum SlotMachineZoomOutType
{
	Invalid = 0,

	Default,
	Snap,
}

public enum MusicState
{
	Stopped = 0,
	Playing,
	Paused,

	FadingIn,
	FadingOut,
	Ducking,
	Ducked,
	Lifting
};

/// <summary>
/// Each rarity is its own bit, so sets combine with |; Common | Rare is 5 and Uncommon | SuperRare
/// is 10.
/// </summary>
[System.Flags]
public enum Rarity
{
	Common = 1,
	Uncommon = 2,
	Rare = 4,
	SuperRare = 8,
}

public enum ScratchOffFieldAnimationType
{
	Invalid = 0,

	FieldReveal,
	FieldRevealMiss,
	FieldHide,
	FieldShudder,
	FieldSpawnObject,
	FieldObjectTaunt,
	FieldObjectMultiply,
	FieldObjectCollect,
	FieldObjectIdle,
}

public enum SlotMachineLightsType
{
	Invalid = 0,

	CelebrationSmall,
	CelebrationMedium,
	CelebrationLarge,
	CelebrationLargeLooping,
	SlotMachineToMain,
	MainToSlotMachine,
	Idle,
	Spinning,
}

/// <summary>
/// Bits 1024 and 2048 make Prize | Treasure 3072; no member is 0, so an empty set has no name.
/// </summary>
[System.Flags]
public enum PrizeLineType
{
	Prize = 1024,
	Treasure = 2048,
}

public enum PrizeEventEffectType
{
	Invalid = 0,

	Spawn,
	Transform,
	Reversion
}

/// <summary>
/// Platforms are single bits from 1 to 8, so a quest can name several; Vanilla | Haunted is 9.
/// </summary>
[System.Flags]
public enum QuestPlatform
{
	Vanilla = 1,
	Jackpot = 2,
	Pirates = 4,
	Haunted = 8,
}

public enum QuestDifficulty
{
	Easy = 0,
	Medium,
	Hard,
}
