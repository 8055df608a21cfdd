/*
 * Keeps the old-sounds toggle in step with the OldTaldiSounds PlayerPrefs key, loading it at start
 * and writing it back as 1 or 0 every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PersonalizationScript : MonoBehaviour
{

    private void Start()
    {
        if (PlayerPrefs.HasKey("OptionsSet"))
        {
            if (PlayerPrefs.GetInt("OldTaldiSounds") == 1)
            {
                this.oldSounds.isOn = true;
                return;
            }
            else
            {
                this.oldSounds.isOn = false;
                return;
            }
        }
        // Reached only when no OptionsSet key exists yet; in that case the toggle keeps its scene
        // value.
        PlayerPrefs.SetInt("OptionsSet", 1);
    }

    private void Update()
    {
        Debug.Log(PlayerPrefs.GetInt("OldTaldiSounds"));
        if (this.oldSounds.isOn)
        {
            PlayerPrefs.SetInt("OldTaldiSounds", 1);
            return;
        }
        PlayerPrefs.SetInt("OldTaldiSounds", 0);
    }

    public Toggle oldSounds;
}
