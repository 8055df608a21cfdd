using System;
using System.Collections.Generic;

namespace Taldi.JSON
{
	/// <summary>
	/// Names of the unlocked trophies (Taldi.Trophy.Trophy values), in unlock order.
	/// </summary>
	[Serializable]
	public class TrophyData : JSONData<TrophyData>
	{
		public List<string> unlocked = new List<string>();
	}
}
