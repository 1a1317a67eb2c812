using System;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Input checks of the profile and takeover forms. Only half-width characters pass: full-width
/// digits and letters are rejected, as the forms' alerts ask for 半角.
/// </summary>
public static class Validate
{
	/// <summary>
	/// 半角数字のみ (one or more of 0-9). An empty string is not numeric.
	/// </summary>
	public static bool IsNumeric(string value)
	{
		if (value == null) {
			return false;
		}
		return Regex.IsMatch(value, @"\A[0-9]+\z");
	}

	/// <summary>
	/// 半角英数字のみ (one or more of a-z, A-Z, 0-9). An empty string is not alphanumeric.
	/// </summary>
	public static bool IsAlphabetNumeric(string value)
	{
		if (value == null) {
			return false;
		}
		return Regex.IsMatch(value, @"\A[a-zA-Z0-9]+\z");
	}

	/// <summary>
	/// A real calendar date written "yyyy/M/d"; leading zeros are allowed, e.g. "2016/02/29" passes
	/// and "2016/2/30" or "2016/13/1" fail.
	/// </summary>
	public static bool IsDate(string value)
	{
		if (value == null) {
			return false;
		}
		DateTime date;
		return DateTime.TryParseExact(value, "yyyy/M/d", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
	}
}
