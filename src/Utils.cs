/// <summary>
/// Utils.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Formats seconds as minutes and seconds, "m:ss".
	/// </summary>
	public static string IntToSecond(int seconds)
	{
		return (seconds / 60).ToString() + ":" + (seconds % 60).ToString("00");
	}
}
