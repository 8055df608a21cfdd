/*
 * Credits pager. ButtonClick moves an index through devs, and RenderCredit shows the panel for
 * each entry's creditType, filling names, portraits and lists behind null and length checks so
 * that a partly set-up entry still renders. Update fades the two backgrounds toward the entry's
 * colors, and the fade restarts with each render. Stepping back before the first entry closes the
 * screen and resumes the menu music.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CreditsScript : MonoBehaviour
{
    [Header("Main Stuff")]
    public CreditsDev[] devs;
    public CreditsDev currentDev;
    public enum CreditType{
        MainDev,
        Dev,
        Playtest,
        Extra
    }
    public GameObject[] objects; //0 Main, 1 Dev, 2 Playtest, 3 Extra
    GameObject currentObject;

    public int index = new int();
    public AudioSource mainMenuAudio;
    public GameObject arrow;

    [Header("MainDev")]
    public TMP_Text mainDevName;
    public TMP_Text mainDevvedThings;

    [Header("Sub")]
    public TMP_Text[] subDevNames;
    public TMP_Text[] subDevvedThings;

    [Header("All")]
    public Image[] backgrounds;
    public Image mainDevPortrait;
    public Image[] subDevPortraits;

    [Header("Color")]
    public float time = 0;

    /// <summary>
    /// Each time the screen opens, it starts again at the first entry.
    /// </summary>
    private void OnEnable() {
        if (devs != null && devs.Length != 0) {
            index = 0;
            RenderCredit(devs[0]);
        }
    }

    void Update()
    {
        // time reaches 1 after 1.5 seconds. Because Lerp starts from the current color each frame
        // with a growing t, the fade eases in and ends close to the target.
        if (currentDev != null && backgrounds != null && backgrounds.Length >= 2 && time < 1) {
            time += Time.deltaTime/1.5f;
            if (currentDev.bgColors != null && currentDev.bgColors.Length >= 2) {
                backgrounds[0].color = Color.Lerp(backgrounds[0].color, currentDev.bgColors[0], time);
                backgrounds[1].color = Color.Lerp(backgrounds[1].color, currentDev.bgColors[1], time);
            }
        }
    }

    public void ButtonClick(int add) {
        index += add;
        // Going back from the first entry closes the screen, and the render below leaves entry 0
        // showing.
        if (index == -1) {
            index = 0;
            mainMenuAudio.UnPause();
            gameObject.SetActive(false);
        }
        else if (index > devs.Length - 1) {
            index -= add;
            return;
        }
        RenderCredit(devs[index]);
    }

    private void RenderCredit(CreditsDev dev) {
        // Resetting time restarts the background fade for the new entry.
        time = 0;
        currentDev = dev;
        if (currentObject != null) {
            currentObject.SetActive(false);
        }
        // The arrow is shown by default and hidden only in the Playtest case.
        arrow.SetActive(true);
        switch(dev.creditType) {
            case CreditType.MainDev:
                if (objects != null && objects.Length != 0 && objects[0] != null) {
                    currentObject = objects[0];

                    if (mainDevName != null && dev.name != null && dev.name.Length != 0) {
                        mainDevName.text = dev.name[0];
                    }
                    if (mainDevPortrait != null && dev.portraits != null && dev.portraits.Length != 0) {
                        mainDevPortrait.sprite = dev.portraits[0];
                    }
                    if (mainDevvedThings != null && dev.things != null) {
                        mainDevvedThings.text = "";
                        
                        // Each item goes on its own line with a " -" prefix, so things
                        // {"Art","Music"} gives "\n -Art\n -Music".
                        for(int i = 0; i < dev.things.Length; i++) {
                            mainDevvedThings.text += "\n -" + dev.things[i];
                        }
                    }
                }
                break;
            case CreditType.Dev:
                if (objects != null && objects.Length > 1 && objects[1] != null) {
                    currentObject = objects[1];

                    // Dev entries fill two columns and need at least two names, or two portraits,
                    // before either is set. things goes to the first column's list and otherThings
                    // to the second.
                    if (subDevNames != null && subDevNames.Length >= 2 && dev.name != null && dev.name.Length >= 2) {
                        if (subDevNames[0] != null) {
                            subDevNames[0].text = dev.name[0];
                        }

                        if (subDevNames[1] != null) {
                            subDevNames[1].text = dev.name[1];
                        }
                    }

                    if (subDevPortraits != null && subDevPortraits.Length >= 2 && dev.portraits != null && dev.portraits.Length >= 2) {
                        if (subDevPortraits[0] != null) {
                            subDevPortraits[0].sprite = dev.portraits[0];
                        }
                        if (subDevPortraits[1] != null) {
                            subDevPortraits[1].sprite = dev.portraits[1];
                        }
                    }

                    if (subDevvedThings != null && subDevvedThings.Length >= 2) {
                        if (subDevvedThings[0] != null && dev.things != null) {
                            subDevvedThings[0].text = "";
                            for(int i = 0; i < dev.things.Length; i++) {
                                subDevvedThings[0].text += "\n -" + dev.things[i];
                            }
                        }
                        if (subDevvedThings[1] != null && dev.otherThings != null) {
                            subDevvedThings[1].text = "";
                            for(int i = 0; i < dev.otherThings.Length; i++) {
                                subDevvedThings[1].text += "\n -" + dev.otherThings[i];
                            }
                        }
                    }
                }
                break;
            case CreditType.Playtest:
                if (objects != null && objects.Length > 2 && objects[2] != null) {
                    currentObject = objects[2];
                    arrow.SetActive(false);
                }
                break;
            case CreditType.Extra:
                if (objects != null && objects.Length > 3 && objects[3] != null) {
                    currentObject = objects[3];
                }
                break;
        }
        // If the panel for this type is missing, currentObject still refers to the previous panel,
        // so that panel is shown again here.
        if (currentObject != null) {
            currentObject.SetActive(true);
        }
    }
}

[System.Serializable]
public class CreditsDev {
    public string[] name;
    public string[] things;
    public string[] otherThings;
    public int[] devedCharas; 
    public Color[] bgColors;
    public Sprite[] portraits;
    public CreditsScript.CreditType creditType;
}
