namespace NorroVik.Debug
{
	/// <summary>
	/// Console messages marked with the tag of the part that sends them.
	/// </summary>
	public static class Debugger
	{
		public static void LogWarning(string message, string tag) => UnityEngine.Debug.LogWarning(string.Format("[{0}] {1}", tag, message));
	}
}
