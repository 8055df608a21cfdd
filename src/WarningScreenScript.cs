/*
 * Applies saved display and volume options on start. Once Bruh is called, it counts down briefly,
 * plays a warning clip and types the warning text into two text fields one character at a time,
 * then loads the save-select scene. Any key press after Bruh skips straight to that scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using Taldi;
using Taldi.JSON;
using Taldi.Backend;

public class WarningScreenScript : MonoBehaviour
{
   
    [System.Serializable]
    public class Resolution
    {
        // This allows the class to be viewable in the inspector
        public int width;
        public int height;

        public Resolution(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
    
    public TMP_Text[] texts;

    public string targetText = "The following program contains scene of graphic stupidity among four lifelong friends who compete to embarrass each other....";
    public bool texting = false;

    public float warningWordTime = 0.45f;
    public float talkTime = 0.025f;

    public AudioSource audioSource;
    public AudioClip warning;
    
    public bool yogurt;

    public Resolution[] resolutions = new Resolution[]
    {
        new(1920, 1080),
        new(2560, 1440),
        new(3840, 2160),
        
        new(1280, 720),
        new(854, 480),
        new(640, 360),
        new(426, 240)
    };

    // Start is called before the first frame update
    void Start()
    {
        var options = OptionsData.Current;

        // resolutionIndex must lie in 0 to 6, the index range of the resolutions array.
        var res = resolutions[options.resolutionIndex];

        var screenType = options.windowed ? FullScreenMode.Windowed : FullScreenMode.FullScreenWindow;

        Screen.SetResolution(res.width, res.height, screenType);

        VolumeController.Instance.SetVolumes(options.soundVolume, options.musicVolume);
    }

    // Update is called once per frame
    void Update()
    {
        if (yogurt)
        {
            warningWordTime -= Time.deltaTime;
            // Starting from 0.45, the clip plays once the timer drops below 0.44, after about 0.01
            // s, and typing starts when the timer reaches zero; once texting is set, both branches
            // are blocked.
            if (warningWordTime <= 0f && !texting)
            {
                StartCoroutine(TextMoment());
            }
            else if (warningWordTime < 0.44f && !audioSource.isPlaying && !texting)
            {
                audioSource.PlayOneShot(warning);
            }

            if (Input.anyKeyDown)
            {
                SceneManager.LoadScene("SaveSelect");
            }
        }
    }

    public void Bruh()
    {
        yogurt = true;
    }
    
    public IEnumerator TextMoment()
    {
        // Set before the first yield so that Update, seeing texting, never starts a second
        // coroutine.
        texting = true;
        for (int i = 1; i <= targetText.Length; i++)
        {
            texts[0].text = targetText.Substring(0, i);
            texts[1].text = targetText.Substring(0, i);
            // Each character waits at least talkTime, so a 100-character text takes at least 2.5
            // s, plus the final 1 s pause.
            yield return new WaitForSeconds(talkTime);
        }
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("SaveSelect");
    }
}
