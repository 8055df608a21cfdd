namespace NorroVik.Saves
{
	/// <summary>
	/// The contents of a save slot. SaveFiles fills its fields from the slot's table by name with
	/// Convert.ChangeType, so fields added here must be primitives or strings. The game keeps its own
	/// progress in PlayerData (SaveLoadSystem), so none are declared yet.
	/// </summary>
	public class PlayerFile
	{
	}

	public static class PlayerSave
	{
		/// <summary>The defaults written into every slot for keys it lacks.</summary>
		public static PlayerFile baseFile = new PlayerFile();
	}
}
