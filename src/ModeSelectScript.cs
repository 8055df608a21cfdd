using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu's mode buttons (Play, Endless, Harry, Training, Legacy Endless) call StartMode with their mode;
/// the School scene reads it from the "CurrentMode" PlayerPref.
/// </summary>
public class ModeSelectScript : MonoBehaviour
{
    public void StartMode(string mode)
    {
        PlayerPrefs.SetString("CurrentMode", mode);
        SceneManager.LoadScene("School");
    }
}
