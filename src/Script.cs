/*
 * Plays a clip once when the object named Player enters the trigger; after the clip ends, it
 * unlocks harry mode in the save data, saves and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Script : MonoBehaviour
{
    public AudioSource audioDevice;
    bool played = false;

    // Update is called once per frame
    void Update()
    {
        if (!audioDevice.isPlaying && played)
        {
            var saveSys = Singleton<SaveLoadSystem>.Instance;

            saveSys.Data.harryModeUnlocked = true;
            saveSys.Save("Save", true);
            
            SceneManager.LoadScene("MainMenu");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !played)
        {
            audioDevice.Play();
            played = true;
        }
    }
}
