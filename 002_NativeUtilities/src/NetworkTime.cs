using System;
using UnityEngine;

/// <summary>
/// The date a time server last confirmed, and the date projected from it by the time played
/// since; until one is confirmed (no time server is reached in this build) the device's date stands
/// for it.
/// </summary>
public static class NetworkTime
{
	private static float s_confirmed_at_realtime;

	public static DateTime LastConfirmedDate { get; private set; } = DateTime.MinValue;

	public static DateTime ProjectedDate
	{
		get { return LastConfirmedDate == DateTime.MinValue ? TimeManager.DeviceDate : LastConfirmedDate.AddSeconds(Time.realtimeSinceStartup - s_confirmed_at_realtime); }
	}

	public static void confirm(DateTime server_date)
	{
		LastConfirmedDate = server_date;
		s_confirmed_at_realtime = Time.realtimeSinceStartup;
	}
}
