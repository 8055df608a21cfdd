using Taldi.Backend;
using UnityEngine;

namespace Taldi
{
	/// <summary>
	/// Holds the sound and music volumes (0..1) that the options apply; audio reads them from here.
	/// </summary>
	public class VolumeController : PrefabSingleton<VolumeController>
	{
		public float soundVolume = 1f;
		public float musicVolume = 1f;

		public void SetVolumes(float sound, float music)
		{
			soundVolume = Mathf.Clamp(sound, 0f, 1f);
			musicVolume = Mathf.Clamp(music, 0f, 1f);
		}
	}
}
