/*
 * Extracts the numeric OS version from Unity's SystemInfo.operatingSystem string and compares it
 * part by part with a dotted version string. Each helper reads and parses the system string again
 * on every call.
 */
using System;
using UnityEngine;

public static class SystemInfoHelper
{
	public static string get_os_version_number()
	{
		string operating_system = SystemInfo.operatingSystem;
		if (Platforms.platform == Platform.AndroidPlayer)
		{
			operating_system = operating_system.Replace("Android OS ", string.Empty);
			// On Android, keeps the text between the removed prefix and the next space, so
			// "Android OS 8.1.0 / API-27" becomes "8.1.0". The version must be followed by a
			// space, because Substring throws when IndexOf returns -1.
			operating_system = operating_system.Substring(0, operating_system.IndexOf(' '));
		}
		string reversed_version = string.Empty;
		char[] version_chars = new char[operating_system.Length];
		// Collects characters from the end back to the last space and then reverses them, so "iOS
		// 12.1" yields "12.1"; a string with no space is returned whole.
		for (int i = operating_system.Length - 1; i >= 0; i--)
		{
			if (operating_system[i] == ' ')
			{
				break;
			}
			reversed_version += operating_system[i].ToString();
		}
		version_chars = reversed_version.ToCharArray();
		Array.Reverse(version_chars);
		return new string(version_chars);
	}

	public static int get_os_version_subset(int set)
	{
		string os_version_number = SystemInfoHelper.get_os_version_number();
		string[] version_parts = os_version_number.Split(new char[]
		{
			'.'
		});
		// An index out of range gives -1, while a part that fails to parse gives 0.
		if (set >= version_parts.Length || set < 0)
		{
			return -1;
		}
		int result = 0;
		int.TryParse(version_parts[set], out result);
		return result;
	}

	public static int get_number_of_os_version_sets()
	{
		string os_version_number = SystemInfoHelper.get_os_version_number();
		string[] version_parts = os_version_number.Split(new char[]
		{
			'.'
		});
		return version_parts.Length;
	}

	public static bool is_os_version_greater_or_equal_to_this_version(string ver)
	{
		// A null or empty requirement counts as not met.
		if (string.IsNullOrEmpty(ver))
		{
			return false;
		}
		string[] required_parts = ver.Split(new char[]
		{
			'.'
		});
		int[] device_parts = new int[required_parts.Length];
		for (int i = 0; i < required_parts.Length; i++)
		{
			// A part the device lacks becomes -1, which is below any non-negative requirement. For
			// example, device "12.1" against "12.1.2" compares 12, then 1, then -1 < 2, and
			// returns false.
			device_parts[i] = SystemInfoHelper.get_os_version_subset(i);
		}
		// The first unequal part decides the result. If all compared parts match, the device
		// passes, so device "12.1.2" meets "12".
		for (int j = 0; j < required_parts.Length; j++)
		{
			int required_part = 0;
			int.TryParse(required_parts[j], out required_part);
			if (device_parts[j] < required_part)
			{
				return false;
			}
			if (device_parts[j] > required_part)
			{
				return true;
			}
		}
		return true;
	}
}
