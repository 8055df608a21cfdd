namespace DeltaManager
{
	/// <summary>
	/// The soul mode an attack sets (DeltaAttack.soulMode; not read yet): Red moves freely, Blue is the gravity mode.
	/// </summary>
	public enum Soul
	{
		Red,
		Blue
	}
}
