/*
 * The saved record of unlocks is each member's ToString name, so renaming a member loses its
 * unlock.
 */
namespace Taldi.Trophy
{
	public enum Trophy
	{
		AndSoItBeginsAgain,
		WillYouRememberMyName,
		GGWP,
		ItWasMeantToBe,
		WrongButton,
		QuadEight,
		NahDontFeelLikeIt,
		BackupPlan,
		UnnecessaryEffort,
		MicroFanatic,
		MicroManiac,
		PleaseStop
	}
}
