using System;
using Taldi.JSON;

namespace Taldi.Trophy
{
	public static class TrophyController
	{
		/// <summary>
		/// Records the trophy in TrophyData and saves it. A trophy already unlocked is left as it is.
		/// </summary>
		public static void Unlock(Trophy trophy)
		{
			TrophyData data = TrophyData.Current;
			string name = trophy.ToString();
			if (data.unlocked.Contains(name)) { return; }

			data.unlocked.Add(name);
			data.Save();
			Console.WriteLine("[trophy] " + name);
		}
	}
}
