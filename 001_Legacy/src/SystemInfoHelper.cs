using System;
using UnityEngine;

public static class SystemInfoHelper
{
	/// <summary>
	/// Returns the last space-free token of the OS string. On Android, the "Android OS " prefix and
	/// everything from the first following space are removed first. That part assumes a space is
	/// present, or Substring throws.
	/// </summary>
	public static string get_os_version_number()
	{
		string text = SystemInfo.operatingSystem;
		if (Platforms.platform == Platform.AndroidPlayer)
		{
			text = text.Replace("Android OS ", string.Empty);
			text = text.Substring(0, text.IndexOf(' '));
		}
		string text2 = string.Empty;
		char[] array = new char[text.Length];
		for (int i = text.Length - 1; i >= 0; i--)
		{
			if (text[i] == ' ')
			{
				break;
			}
			text2 += text[i].ToString();
		}
		array = text2.ToCharArray();
		Array.Reverse(array);
		return new string(array);
	}

	public static int get_os_version_subset(int set)
	{
		string os_version_number = SystemInfoHelper.get_os_version_number();
		string[] array = os_version_number.Split(new char[]
		{
			'.'
		});
		// Out-of-range indexes return -1, and a part that does not parse returns 0.
		if (set >= array.Length || set < 0)
		{
			return -1;
		}
		int result = 0;
		int.TryParse(array[set], out result);
		return result;
	}

	public static int get_number_of_os_version_sets()
	{
		string os_version_number = SystemInfoHelper.get_os_version_number();
		string[] array = os_version_number.Split(new char[]
		{
			'.'
		});
		return array.Length;
	}

	/// <summary>
	/// Compares part by part, only as many parts as ver has. Missing device parts count as -1, so
	/// device "10" against "10.1" compares -1 with 1 and returns false. Equal versions return true.
	/// </summary>
	public static bool is_os_version_greater_or_equal_to_this_version(string ver)
	{
		if (string.IsNullOrEmpty(ver))
		{
			return false;
		}
		string[] array = ver.Split(new char[]
		{
			'.'
		});
		int[] array2 = new int[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = SystemInfoHelper.get_os_version_subset(i);
		}
		for (int j = 0; j < array.Length; j++)
		{
			int num = 0;
			int.TryParse(array[j], out num);
			if (array2[j] < num)
			{
				return false;
			}
			if (array2[j] > num)
			{
				return true;
			}
		}
		return true;
	}
}
