using System;

/// <summary>
/// Time spans as the game shows them.
/// </summary>
public static class DateTimeUtilities {

	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Abbreviated: the two largest units ("1d 2h", "3h 4m", "5m 6s"); otherwise a clock
	/// ("01:02:03", with "1d " before it from a day on). A negative span shows as zero.
	/// </summary>
	public static string get_formatted_time_span(TimeSpan span, bool abbreviated = true) {
		if (span < TimeSpan.Zero) {
			span = TimeSpan.Zero;
		}
		if (!abbreviated) {
			string clock = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
			return span.Days > 0 ? span.Days + "d " + clock : clock;
		}
		if (span.Days > 0) {
			return string.Format("{0}d {1}h", span.Days, span.Hours);
		}
		if (span.Hours > 0) {
			return string.Format("{0}h {1}m", span.Hours, span.Minutes);
		}
		return string.Format("{0}m {1}s", span.Minutes, span.Seconds);
	}

	public static string get_formatted_time_span(float seconds, bool abbreviated = true) {
		return get_formatted_time_span(TimeSpan.FromSeconds(Math.Ceiling(seconds)), abbreviated);
	}

	public static string get_formatted_time_remaining(DateTime now, DateTime end, bool abbreviated = true) {
		return get_formatted_time_span(end - now, abbreviated);
	}
}
