using System;

namespace Taldi.JSON
{
	/// <summary>
	/// The options screen's settings. Defaults follow the repo's other settings store (src/Options.cs:
	/// FieldOfView 80, MouseSens 1, volumes 1, full screen). Rumble on; analog movement off,
	/// as the soul scripts start; family-friendly off (Options.cs starts it on), the mode the options turn on.
	/// </summary>
	[Serializable]
	public class OptionsData : JSONData<OptionsData>
	{
		public float soundVolume = 1f;
		public float musicVolume = 1f;
		public float fov = 80f;
		public float sensitivity = 1f;
		public bool rumble = true;
		public bool analogMove = false;
		public bool windowed = false;
		public bool familyFriendly = false;
		// Indexes the 7-entry resolution lists of OptionsManager and WarningScreenScript; 0 is 1920 x 1080.
		public int resolutionIndex = 0;
		public int hudScaleIndex = 0;
	}
}
