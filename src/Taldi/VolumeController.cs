using Taldi.Backend;
using UnityEngine;
using UnityEngine.Audio;

namespace Taldi
{
	/// <summary>
	/// Applies the sound and music volumes (0..1) of the options to the two mixers: music plays through
	/// musicMixer, every other sound through soundMixer.
	/// </summary>
	public class VolumeController : PrefabSingleton<VolumeController>
	{
		public float soundVolume = 1f;
		public float musicVolume = 1f;
		public AudioMixer musicMixer;
		public AudioMixer soundMixer;

		public void SetVolumes(float sound, float music)
		{
			soundVolume = Mathf.Clamp(sound, 0f, 1f);
			musicVolume = Mathf.Clamp(music, 0f, 1f);
			soundMixer.SetFloat("SoundVolume", Decibels(soundVolume));
			musicMixer.SetFloat("MusicVolume", Decibels(musicVolume));
		}

		// A mixer takes decibels: 0 is full volume, -80 silence.
		static float Decibels(float volume)
		{
			return volume > 0.0001f ? Mathf.Log10(volume) * 20f : -80f;
		}
	}
}
