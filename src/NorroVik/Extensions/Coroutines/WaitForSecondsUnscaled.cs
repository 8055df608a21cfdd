namespace NorroVik.Extensions.Coroutines
{
	/// <summary>
	/// Waits the given seconds of unscaled time, so it goes on while Time.timeScale is 0.
	/// </summary>
	public class WaitForSecondsUnscaled : UnityEngine.CustomYieldInstruction
	{
		private readonly float endTime;

		public WaitForSecondsUnscaled(float seconds)
		{
			endTime = UnityEngine.Time.unscaledTime + seconds;
		}

		public override bool keepWaiting => UnityEngine.Time.unscaledTime < endTime;
	}
}
