/*
 * Builds one quest per slot of the day's list and counts game events toward its goal. Create
 * stores the quest in a static slot by index, then subscribes handlers for its QuestType to static
 * game events. Each handler calls add_progress, which caps progress at the goal and tells the
 * DailyQuestManager which slot changed. No handler is ever unsubscribed. A replaced quest falls
 * silent only because add_progress checks that its slot still holds it.
 */
using System;
using UnityEngine;

/// <summary>
/// One of the day's quests: a kind (QuestType) at a difficulty, with the progress made so far. It
/// counts the game events of its kind (coins dropped or won, prizes or puzzle pieces won, shakes,
/// spins...) until it reaches its goal, and tells the DailyQuestManager at each step.
/// </summary>
public class QuestBase
{
	/// <summary>
	/// Index must fall in 0 to MAX_QUESTS - 1, or Create fails when storing the quest.
	/// </summary>
	private const int MAX_QUESTS = 8;

	// The quest at each place of the day's list; a quest replaced by a newer one stops counting.
	private static readonly QuestBase[] s_current = new QuestBase[MAX_QUESTS];

	private readonly QuestData m_data;
	private readonly int m_index;
	/// <summary>
	/// Stays false for the rest of the quest once any prize is guttered.
	/// </summary>
	private bool m_prize_gutter_free = true;

	private QuestBase(QuestData data, QuestDifficulty difficulty, int index, int current_value)
	{
		m_data = data ?? new QuestData();
		Difficulty = difficulty;
		m_index = index;
		// Saved progress above the goal is cut down to it, so it can't pass CompleteValue.
		CurrentValue = Mathf.Min(current_value, CompleteValue);
	}

	public QuestType QuestType
	{
		get { return m_data.QuestType; }
	}

	public QuestDifficulty Difficulty { get; private set; }

	public int CurrentValue { get; private set; }

	public int CompleteValue
	{
		// A difficulty past the array's end uses the last value: with { 10, 25, 50 } and
		// difficulty 5, Clamp gives index 2, so the goal is 50.
		get { return m_data.CompleteValues[Mathf.Clamp((int)Difficulty, 0, m_data.CompleteValues.Length - 1)]; }
	}

	public int FinishCost
	{
		get { return m_data.FinishCosts[Mathf.Clamp((int)Difficulty, 0, m_data.FinishCosts.Length - 1)]; }
	}

	public bool IsComplete
	{
		get { return CurrentValue >= CompleteValue; }
	}

	public float FillValue
	{
		// A goal of zero counts as full. Otherwise, 5 of 25 gives 0.2.
		get { return CompleteValue > 0 ? (float)CurrentValue / CompleteValue : 1.0f; }
	}

	public string FillString
	{
		get { return string.Format("{0}/{1}", CurrentValue, CompleteValue); }
	}

	public string Description
	{
		get { return string.Format(m_data.DescriptionFormat, CompleteValue); }
	}

	/// <summary>
	/// A quest of the kind the data names, counting from the progress given.
	/// </summary>
	public static QuestBase Create(QuestData data, QuestDifficulty difficulty, int index, int current_value)
	{
		QuestBase quest = new QuestBase(data, difficulty, index, current_value);
		// The slot is filled before listen subscribes, so any older quest at this index is
		// silenced before the first event can reach the new one.
		s_current[index] = quest;
		quest.listen();
		return quest;
	}

	public void force_completion()
	{
		// This adds exactly the gap to the goal, so nothing changes once the quest is complete.
		add_progress(CompleteValue - CurrentValue);
	}

	private void listen()
	{
		switch (QuestType)
		{
			case QuestType.Shake:
				ShakeSystem.on_shake_applied_event += level => add_progress(1);
				break;
			case QuestType.CoinDrop:
				CoinDropSystem.coin_drop_event += coin => add_progress(1);
				break;
			case QuestType.CoinCollect:
				CoinManager.on_coin_collected_event += (coin, value, rescued) => add_progress(1);
				break;
			case QuestType.CollectChipStacks:
				CoinManager.on_coin_collected_event += (coin, value, rescued) => add_progress(coin != null && coin.GroupId.StartsWith("ChipStack") ? 1 : 0);
				break;
			case QuestType.PrizeCollect:
				CollectionsManager.on_prize_collected_event += (prize, xp, rescued) => add_progress(1);
				break;
			case QuestType.PrizeCollectNoGutters:
				CollectionsManager.on_prize_guttered_event += prize => m_prize_gutter_free = false;
				// Every collect after a gutter adds 0, so this quest kind only gains while no
				// prize has been lost.
				CollectionsManager.on_prize_collected_event += (prize, xp, rescued) => add_progress(m_prize_gutter_free ? 1 : 0);
				break;
			case QuestType.MysteryBoxCollect:
				MysteryBoxManager.on_mystery_box_collected_event += reward => add_progress(1);
				break;
			case QuestType.PuzzleCollect:
				PuzzleManager.on_puzzle_piece_collected_event += (board, piece, count, ride, metrics) => add_progress(1);
				break;
			case QuestType.FortuneWheel:
				SpinWheel.on_spin_finished_event += () => add_progress(1);
				break;
			case QuestType.OpenRewardedChests:
				RewardedChestManager.on_open_chest_clicked_event += (source, chest_type) => add_progress(1);
				break;
			case QuestType.CollectCraftingKeys:
				KeySpawnManager.on_key_collected_event += key => add_progress(1);
				break;
			case QuestType.Boost:
				CoinManager.on_coin_collected_event += (coin, value, rescued) => add_progress(BoostManager.get_boost(coin.GroupId) != null ? 1 : 0);
				break;
			case QuestType.SpinSlotMachine:
				MiniGame.on_game_started_event += name => add_progress(name == MachineCasino.SLOT_GAME_NAME ? 1 : 0);
				break;
			case QuestType.CollectGhostCoins:
				CoinManager.on_coin_collected_event += (coin, value, rescued) => add_progress(coin.GroupId == "Ghost" ? 1 : 0);
				break;
			case QuestType.CollectScratchOffCoins:
				CoinManager.on_coin_collected_event += (coin, value, rescued) => add_progress(coin.GroupId == "ScratchOff" ? 1 : 0);
				break;
			default:
				// Such a quest has no handlers and reaches its goal only through force_completion.
				Debug.LogWarning("QuestBase: nothing counts toward a " + QuestType + " quest here; it can only be finished at once");
				break;
		}
	}

	private void add_progress(int amount)
	{
		// Non-positive amounts from the filtered handlers, finished quests and replaced quests all
		// stop here, so DailyQuestManager is told only of real changes.
		if (amount <= 0 || IsComplete || s_current[m_index] != this)
		{
			return;
		}
		// With 23 of 25 and an amount of 5, progress becomes 25, not 28.
		CurrentValue = Mathf.Min(CurrentValue + amount, CompleteValue);
		MonoBehaviourSingleton<DailyQuestManager>.Instance.update_quest_values(m_index);
	}
}
