/*
 * Fills the menu's statistics labels from the save singleton once at start, showing counters as
 * text and time totals as hours, minutes and seconds. Each index into text is tied to one save
 * value, so reordering the labels means changing the indexes here.
 */
using UnityEngine;
using TMPro;

public class MenuStatisticsManager : MonoBehaviour
{
    public SaveLoadSystem currentSave;

    public TMP_Text[] text;

    /// <summary>
    /// text needs at least 22 entries, because index 21 is the highest one used.
    /// </summary>
    void Start()
    {
        currentSave = Singleton<SaveLoadSystem>.Instance;

        // While harryModeUnlocked is false, the rows for labels 8 and 18 are hidden by disabling
        // their parent objects; their text is still written below.
        if (!currentSave.Data.harryModeUnlocked)
        {
            text[8].transform.parent.gameObject.SetActive(false);
            text[18].transform.parent.gameObject.SetActive(false);
        }

		// Play time and speed coil time are stored as seconds and go through FormatTime; every
		// other label shows its value with ToString.
		text[0].text = MenuStatisticsManager.FormatTime(currentSave.Data.playTimeSeconds);

		text[1].text = currentSave.Data.highestMicroGame.ToString();
		text[21].text = currentSave.Data.HighestNotebooks.ToString();

        text[2].text = currentSave.Data.totalNotebooks.ToString();

        text[3].text = currentSave.Data.totalExits.ToString();
        text[4].text = currentSave.Data.totalAttempts.ToString();

        text[5].text = currentSave.Data.healthLost.ToString();

        text[6].text = currentSave.Data.bsodasShot.ToString();
        text[7].text = currentSave.Data.pipesUsed.ToString();

        text[8].text = MenuStatisticsManager.FormatTime(currentSave.Data.timeWithSpeedCoil);

        text[19].text = currentSave.Data.zestyCalories.ToString();
        text[20].text = currentSave.Data.feastCalories.ToString();

        text[9].text = currentSave.Data.taldiEscapes.ToString();
        text[10].text = currentSave.Data.taxesDone.ToString();
        text[11].text = currentSave.Data.taxesEvades.ToString();

        text[12].text = currentSave.Data.timesMrbeastPutYouOnYoutubeForViews.ToString();
        text[13].text = currentSave.Data.timesExploded.ToString();
        text[14].text = currentSave.Data.tasksDone.ToString();
        text[15].text = currentSave.Data.detentions.ToString();
        text[16].text = currentSave.Data.timesFired.ToString();
        text[17].text = currentSave.Data.ShotsFiredBySniper.ToString();
        text[18].text = currentSave.Data.harrysKilled.ToString();

	}

	/// <summary>
	/// Shows hours, minutes and seconds, for example 3725 seconds gives "01:02:05"; hours run past
	/// a day, so 90000 seconds shows "25:00:00".
	/// </summary>
	public static string FormatTime(float seconds)
	{
		System.TimeSpan time = System.TimeSpan.FromSeconds(seconds);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}
