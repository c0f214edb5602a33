/*
 * Tracks per-type gift balances, a per-recipient send cooldown and a small inbox of received
 * gifts, and persists each of them through SaveSystemHelper keys. A single instance is built
 * lazily, and its constructor loads all three stores. Balance changes go through
 * update_gift_amount, which clamps the value, raises on_gift_amounts_updated_event and saves. The
 * inbox and the received-in-interval counter are static, so redeeming moves inbox amounts into the
 * instance balances and then rewrites the whole inbox to storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftManager
{
	/// <summary>
	/// MaxGiftTypes is a count sentinel rather than a real gift: it sizes m_gift_amounts and bounds
	/// the save and load loops, so new types must go above it.
	/// </summary>
	public enum GiftType
	{
		FriendCoin,
		MaxGiftTypes
	};

	private class InboxGift
	{
		public GiftType gift_type;
		public string from_user = string.Empty;
		public int gift_amount = 1;
	};

	/// <summary>
	/// Raised when the instance is first created and after every balance change, which includes
	/// once per gift inside redeem_all_gifts.
	/// </summary>
	public static event Action on_gift_amounts_updated_event = null;
	public static event Action<int> on_gifts_sent_event = null;
	public static event Action<int> on_gifts_received_event = null;

	private const string FACEBOOK_REQUEST_TYPE_GIFT = "GIFT";

	/// <summary>
	/// Holds a comma-joined list of recipient ids; each id's send time is stored separately under
	/// SENT_USER_ID_TIME_KEY plus the id.
	/// </summary>
	private const string SENT_USER_IDS_KEY = "GiftManager:SentUserIDs";
	private const string SENT_USER_ID_TIME_KEY = "GiftManager:Sent:";
	/// <summary>
	/// Suffixed with the numeric gift type, so FriendCoin's balance lives under the key ending in
	/// 0.
	/// </summary>
	private const string GIFT_AMOUNT_KEY = "GiftManager:GiftType:";
	private const string GIFT_REQUEST_TITLE = "Send a Gift";
	private const string GIFT_REQUEST_MESSAGE = "Here's a Gift Coin just for you!";
	private const string RECEIVED_GIFTS_RESET_DATE_KEY = "GiftManager:ReceivedGiftsResetDate";
	private const string GIFTS_RECEIVED_IN_INTERVAL_KEY = "GiftManager:GiftsReceivedInInterval";
	/// <summary>
	/// Inbox slots are stored by index, from 0 to size minus 1, under the three INBOX_GIFT_*
	/// prefixes, and this key holds the count.
	/// </summary>
	private const string INBOX_GIFT_SIZE_KEY = "GIFT_INBOX_SIZE";
	private const string INBOX_GIFT_DATA_TYPE_KEY = "INBOX_GIFT_TYPE:";
	private const string INBOX_GIFT_DATA_AMOUNT_KEY = "INBOX_GIFT_AMOUNT:";
	private const string INBOX_GIFT_FROM_KEY = "INBOX_GIFT_FROM:";
	private const string LESTER_TESTER_USER_ID = "100000000000001";

	private const string GIFT_REQUEST_REQUEST_TYPE_KEY = "rt";
	private const string GIFT_REQUEST_VERSION_KEY = "gv";
	private const string GIFT_REQUEST_TYPE_KEY = "gt";
	private const string GIFT_REQUEST_AMOUNT_KEY = "ga";

	private const int GIFT_SEND_INTERVAL_IN_DAYS = 1;
	private const int FACEBOOK_REQUEST_GIFT_VERSION = 1;
	private const int MAX_GIFT_INBOX_SIZE = 5;
	private const int GIFTS_INBOX_RESET_INTERVAL_IN_DAYS = 1;
	private const double REQUEST_TIMEOUT_SECONDS = 10.0;
	/// <summary>
	/// Slack added to the current time in can_send_user_gift. Example: a gift sent at 10:00 unlocks
	/// at 10:00 the next day, and a check at 09:59:56 sees 10:00:01 and passes.
	/// </summary>
	private const double SEND_GIFT_COOLDOWN_EXTRA_SECONDS = 5.0;

	/// <summary>
	/// Maps each recipient id to the local time of the last gift; after a save or a load, only
	/// entries still inside the one-day cooldown remain.
	/// </summary>
	private Dictionary<string, DateTime> m_gift_sent_records = new Dictionary<string, DateTime>();
	/// <summary>
	/// Static, so it is shared beyond any one instance; load_gift_received_data appends to it
	/// rather than replacing it.
	/// </summary>
	private static List<InboxGift> s_gift_inbox = new List<InboxGift>();

	private List<string> m_pending_send_user_ids = new List<string>();
	private bool m_enable_unlimited_gifting = false;
	private int[] m_gift_amounts = new int[ (int)GiftType.MaxGiftTypes ];
	/// <summary>
	/// DateTime.MinValue means no request is outstanding, and can_send_gifts then always sees far
	/// more than the timeout as elapsed.
	/// </summary>
	private DateTime m_sent_request_timestamp = DateTime.MinValue;

	private static GiftManager s_instance = null;
	private static int s_gifts_received_in_interval = 0;
	private static int s_gifts_received_in_session = 0;
	
	private GiftManager()
	{
		load_gift_sent_data();
		load_gift_amount_data();
		load_gift_received_data();
	}

	#region Gift Accessors
	public static GiftManager get_instance()
	{
		// The update event fires only when the instance is first built, after the constructor has
		// loaded the balances, so listeners that are already subscribed see the stored values.
		if (s_instance == null)
		{
			s_instance = new GiftManager();
			
			if (on_gift_amounts_updated_event != null)
			{
				on_gift_amounts_updated_event();
			}
		}
		
		return s_instance;
	}
	
	public int get_gift_count_by_type(GiftType type)
	{
		return m_gift_amounts[(int)type];
	}
	
	public void record_gift_received(GiftType type, int amount = 1)
	{
		update_gift_amount(type, m_gift_amounts[(int)type] + amount);
	}
	
	public void consume_gift_by_type(GiftType type, int amount = 1)
	{
		update_gift_amount(type, m_gift_amounts[(int)type] - amount);
	}
	
	public void update_gift_amount(GiftType type, int new_amount)
	{
		// Balances never go negative: consuming 3 from a balance of 2 stores 0. The event and the
		// save still follow even when the value is unchanged.
		m_gift_amounts[(int)type] = Mathf.Max(new_amount, 0);
		
		if (on_gift_amounts_updated_event != null)
		{
			on_gift_amounts_updated_event();
		}

		save_gift_amount_data();
	}
	#endregion
	
	#region Client-facing Gifting
	
	// Returns true if we have not sent a gift to this user's ID within the last day.
	private bool can_send_user_gift(string user_id)
	{
		// Unlimited gifting applies only in debug builds, even if the flag has been set.
		if (Debug.isDebugBuild && m_enable_unlimited_gifting)
		{
			return true;
		}
		
		// We add 5 (SEND_GIFT_COOLDOWN_EXTRA_SECONDS) seconds to the can send now check because when the player attempts to send the gift 
		// the next screen will display. So when we record the gift send we generate a new DateTime.Now. By the time
		// we actually record the gift as sent, the check will often fail. Adding a small delay here won't do any harm and 
		// allows us to generate the right time.
		return DateTime.Now.AddSeconds(SEND_GIFT_COOLDOWN_EXTRA_SECONDS) >= get_when_user_can_send_gift(user_id);
	}
	
	private DateTime get_when_user_can_send_gift(string user_id)
	{
		if (Debug.isDebugBuild && m_enable_unlimited_gifting)
		{
			return DateTime.Now;
		}
		
		// A user with no record can be sent a gift now; otherwise the unlock time is the last send
		// plus one day.
		if (m_gift_sent_records.ContainsKey(user_id))
		{
			return m_gift_sent_records[user_id].AddDays(GIFT_SEND_INTERVAL_IN_DAYS);
		}
		else
		{
			return DateTime.Now;
		}
	}
	
	private bool can_send_gifts()
	{
		TimeSpan elapsed = DateTime.Now.Subtract(m_sent_request_timestamp);
		
		// Blocks a new request for ten seconds after m_sent_request_timestamp. The dialog
		// listeners reset it to MinValue, so a failed or cancelled dialog does not hold up the
		// next attempt.
		return elapsed.TotalSeconds > REQUEST_TIMEOUT_SECONDS;
	}
	
	private void dialog_failed_listener(string error)
	{
		// Both failure paths also drop the pending recipients, so no cooldown gets recorded for
		// any of them.
		m_sent_request_timestamp = DateTime.MinValue;
		m_pending_send_user_ids.Clear();
	}
	
	private void dialog_did_not_complete_listener()
	{
		m_sent_request_timestamp = DateTime.MinValue;
		m_pending_send_user_ids.Clear();
	}
	
	private static void finished_processing_gifts_listener()
	{
		// Nothing is raised for a session in which no gifts were received.
		if (s_gifts_received_in_session > 0)
		{				
			if (on_gifts_received_event != null)
			{
				on_gifts_received_event(s_gifts_received_in_session);
			}
		}
	}
	#endregion
	
	#region Save State
	private void record_gift_sent_to_users(List<string> user_ids)
	{
		if (user_ids != null && user_ids.Count > 0)
		{
			// The whole batch shares one timestamp, so every recipient unlocks at the same moment.
			DateTime now = DateTime.Now;
			
			foreach(string user_id in user_ids)
			{
				m_gift_sent_records[user_id] = now;
			}
			
			save_sent_gift_data();
		}
	}
	
	private void save_sent_gift_data()
	{
		string user_ids = string.Empty;
		
		// Iterates over a copy of the keys because expired entries are removed from the dictionary
		// inside the loop.
		foreach(string user_id in new List<string>(m_gift_sent_records.Keys))
		{
			// Uses the same five-second slack and debug override as the send check, so with
			// unlimited gifting enabled every record is dropped here.
			if (can_send_user_gift(user_id))
			{
				m_gift_sent_records.Remove(user_id);
			}
			else
			{
				if (!string.IsNullOrEmpty(user_ids))
				{
					user_ids += ",";
				}
				
				user_ids += user_id;
				
				TimeUtility.save_date_with_key(SENT_USER_ID_TIME_KEY + user_id, m_gift_sent_records[user_id]);
			}
		}
		
		SaveSystemHelper.set_string(SENT_USER_IDS_KEY, user_ids);
	}
	
	private void load_gift_sent_data()
	{
		string user_ids = SaveSystemHelper.get_string(SENT_USER_IDS_KEY, string.Empty);
		// An empty stored string splits into one empty element, which the empty check below skips.
		string[] user_id_array = user_ids.Split(new char[]{ ',' });
		
		DateTime time_sent = DateTime.MinValue;
		
		foreach(string user_id in user_id_array)
		{
			if (string.IsNullOrEmpty(user_id))
			{
				continue;
			}
			
			time_sent = TimeUtility.get_date_from_key(SENT_USER_ID_TIME_KEY + user_id, DateTime.MinValue);
			
			// Keeps only sends from the last day; for older sends, the stored time key is deleted
			// instead.
			if (time_sent > DateTime.Now.AddDays(-GIFT_SEND_INTERVAL_IN_DAYS))
			{
				m_gift_sent_records[user_id] = time_sent;
			}
			else
			{
				SaveSystemHelper.delete_key(SENT_USER_ID_TIME_KEY + user_id);
			}
		}
	}
	
	private void save_gift_amount_data()
	{
		for(uint i = 0; i < (uint)GiftType.MaxGiftTypes; ++i)
		{
			SaveSystemHelper.set_int(GIFT_AMOUNT_KEY + i.ToString(), m_gift_amounts[i]);
		}
	}
	
	private void load_gift_amount_data()
	{
		for(uint i = 0; i < (uint)GiftType.MaxGiftTypes; ++i)
		{
			m_gift_amounts[i] = SaveSystemHelper.get_int(GIFT_AMOUNT_KEY + i.ToString(), 0);
		}
	}
	#endregion
	
	#region Inbox Interface
	private void redeem_gift(InboxGift gift)
	{
		// Gifts are matched by reference, so only objects taken from s_gift_inbox itself can be
		// redeemed.
		if (gift == null || !s_gift_inbox.Contains(gift))
		{
			return;
		}
		
		record_gift_received(gift.gift_type, gift.gift_amount);
		s_gift_inbox.Remove(gift);
		save_gift_received_data();
	}
	
	private void redeem_all_gifts()
	{
		// Each gift goes through record_gift_received, so the balances are saved and the update
		// event is raised once per gift before the inbox is cleared.
		foreach(InboxGift gift in s_gift_inbox)
		{
			record_gift_received(gift.gift_type, gift.gift_amount);
		}
		
		s_gift_inbox.Clear();
		save_gift_received_data();
	}
		
	private static void save_gift_received_data()
	{
		DateTime now = DateTime.Now;
		
		// The reset point is the next local midnight: saving at 15:30 sets it to 00:00 of the
		// following day, and after that load_gift_received_data zeroes the interval count.
		DateTime reset_date = new DateTime(now.Year, now.Month, now.Day).AddDays(GIFTS_INBOX_RESET_INTERVAL_IN_DAYS);
		TimeUtility.save_date_with_key(RECEIVED_GIFTS_RESET_DATE_KEY, reset_date);
		
		SaveSystemHelper.set_int(GIFTS_RECEIVED_IN_INTERVAL_KEY, s_gifts_received_in_interval);
		
		// Make sure we haven't just abandoned any gifts.
		for(uint i = 0; i < MAX_GIFT_INBOX_SIZE; ++i)
		{
			SaveSystemHelper.delete_key(INBOX_GIFT_DATA_TYPE_KEY + i.ToString());
			SaveSystemHelper.delete_key(INBOX_GIFT_DATA_AMOUNT_KEY + i.ToString());
			SaveSystemHelper.delete_key(INBOX_GIFT_FROM_KEY + i.ToString());
		}
		
		// The size is written after the slots are cleared, and the slots are refilled densely from
		// index 0 in inbox order.
		SaveSystemHelper.set_int(INBOX_GIFT_SIZE_KEY, s_gift_inbox.Count);
		
		int inbox_count = s_gift_inbox.Count;
		for(int i = 0; i < inbox_count; ++i)
		{
			// These casts are gross, but they assume support four billion different gift types (which won't happen :)).
			SaveSystemHelper.set_int(INBOX_GIFT_DATA_TYPE_KEY + i.ToString(), (int)s_gift_inbox[i].gift_type);
			SaveSystemHelper.set_int(INBOX_GIFT_DATA_AMOUNT_KEY + i.ToString(), s_gift_inbox[i].gift_amount);
			SaveSystemHelper.set_string(INBOX_GIFT_FROM_KEY + i.ToString(), s_gift_inbox[i].from_user);
		}
	}
	
	private static void load_gift_received_data()
	{
		DateTime reset_date = TimeUtility.get_date_from_key(RECEIVED_GIFTS_RESET_DATE_KEY, DateTime.MinValue);
		
		// A missing reset date reads as MinValue, so a first run always starts the interval count
		// at zero.
		if (DateTime.Now > reset_date)
		{
			s_gifts_received_in_interval = 0;
		}
		else
		{
			s_gifts_received_in_interval = SaveSystemHelper.get_int(GIFTS_RECEIVED_IN_INTERVAL_KEY, 0);
		}
		
		int gift_inbox_size = SaveSystemHelper.get_int(INBOX_GIFT_SIZE_KEY, 0);
		
		// Missing slot keys fall back to an empty sender, type 0 and amount 1.
		for(int i = 0; i < gift_inbox_size; ++i)
		{
			InboxGift new_gift = new InboxGift();
			new_gift.from_user = SaveSystemHelper.get_string(INBOX_GIFT_FROM_KEY + i.ToString(), string.Empty);
			
			new_gift.gift_type = (GiftManager.GiftType)SaveSystemHelper.get_int(INBOX_GIFT_DATA_TYPE_KEY + i.ToString(), 0);
			
			new_gift.gift_amount = SaveSystemHelper.get_int(INBOX_GIFT_DATA_AMOUNT_KEY + i.ToString(), 1);
			
			s_gift_inbox.Add(new_gift);
		}
	}
	#endregion
	
	#region Debug Only
	private static int get_max_inbox_size()
	{
		return MAX_GIFT_INBOX_SIZE;
	}
	
	// This allows the gift request flow to happen frequently, but try to prevent easy cheating.
	public void enable_unlimited_gifting_debug()
	{
		if (Debug.isDebugBuild)
		{
			m_enable_unlimited_gifting = true;
		}
	}
	
	public void add_gift_debug()
	{
		if (!Debug.isDebugBuild)
		{
			return;
		}
		
		// Debug gifts respect the same five-slot cap that save_gift_received_data clears.
		if (s_gift_inbox.Count >= MAX_GIFT_INBOX_SIZE)
		{
			return;
		}
		
		InboxGift new_gift = new InboxGift();
		new_gift.from_user = LESTER_TESTER_USER_ID;
		new_gift.gift_type = GiftType.FriendCoin;
		new_gift.gift_amount = 1;
		s_gift_inbox.Add(new_gift);
		// Saved at once, so the added gift is written to storage together with the rest of the
		// inbox.
		save_gift_received_data();
	}
	#endregion
}
