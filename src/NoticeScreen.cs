/*
 * Startup notice screen. It marks the version label as outdated when a downloaded version string
 * differs from it, and hides the alert unless noticeVersion has changed since it was last stored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NoticeScreen : MonoBehaviour
{
    public int noticeVersion = 1;
    public GameObject alert;

    public TMP_Text versionText;

    private void Awake()
    {   
        try
        {
            // A network error is swallowed, so with no connection the label stays unmarked.
            string version = new System.Net.WebClient().DownloadString("https://versions.example/raw/latest"); if (versionText.text != version) versionText.text += " (OUTDATED)";
        }
        catch (System.Net.WebException)
        {
        }

        // The first run after noticeVersion changes stores the new value and leaves the alert
        // visible. Later runs hide it.
        if (PlayerPrefs.GetInt("NoticeVersion") != noticeVersion)
        {
            PlayerPrefs.SetInt("NoticeVersion", noticeVersion);
            return;
        }
        alert.SetActive(false);
    }

    /// <summary>
    /// Opens an invite link in the default browser.
    /// </summary>
    public void ImLazySoImPuttingTheDiscordButtonLogicHereToo()
    {
        Application.OpenURL("https://chat.example/invite");
    }
}
