using System.Globalization;

public static class Helpers
{
	/// <summary>
	/// Thousands separated, e.g. 12345 gives "12,345".
	/// </summary>
	public static string NumberToString(int _number)
	{
		return _number.ToString("N0", CultureInfo.InvariantCulture);
	}
}
