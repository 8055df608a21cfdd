namespace NorroVik.Extensions.Objects
{
	/// <summary>
	/// Axes to act on; combine with |.
	/// </summary>
	[System.Flags]
	public enum Direction
	{
		X = 1,
		Y = 2,
		Z = 4,
		XYZ = X | Y | Z
	}
}
