using System;

public static class UnixTime
{

	private static readonly DateTime UNIX_EPOCH
		= new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// 現在時刻をUnixTimeで返す.
	/// </summary>
	public static long Now()
	{
		return FromDateTime(DateTime.UtcNow);
	}

    /// <summary>
	/// 文字列時刻と今の差分時刻を取得する
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static float DiffFromNow2StringTime(string value)
	{
		// 変換して時差の分ひく
		var diff = FromDateTime(DateTime.SpecifyKind(String2DateTime(value), DateTimeKind.Utc).AddHours(-9)) - Now();
		// Seconds from now until the given time, positive while it lies ahead (3600 for one hour);
		// the long is narrowed to float.
		return diff;
	}

    /// <summary>
	/// 文字列時刻をdatetime時刻に変換して返す
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static DateTime String2DateTime(string value)
	{
		return DateTime.Parse(value.Replace("-", "/"));
	}

	/// <summary>
	/// UnixTimeをDateTimeに変換して返す.
	/// ただし、返し値は常にローカル時間.
	/// </summary>
	public static DateTime FromUnixTime(long unixTime)
	{
		var utc = UNIX_EPOCH;
		// The result is converted to the device's local time.
		return utc.AddSeconds((double)unixTime).ToLocalTime();
	}

	/// <summary>
	/// DateTimeをUnixTimeに変換.
	/// </summary>
	public static long FromDateTime(DateTime dateTime)
	{
		// ToUniversalTime treats an Unspecified Kind as local time; fractional seconds are
		// truncated toward zero.
		var utc = (dateTime.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;
		return (long)utc;
	}

}
