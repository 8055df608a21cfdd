/*
 * Edits the player colour with three sliders. OnEnable loads the saved RGB values into them,
 * UpdateColor writes one channel into the save data and refreshes the preview, and Save calls
 * save.Save.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerColorMenu : MonoBehaviour
{
    public SaveLoadSystem save;
    public RawImage colorImage;
    public Slider red, green, blue;
    public List<float> ogColors;

    public bool saved;

    // Start is called before the first frame update
    void Start()
    {//UNUSED
    }

    private void OnEnable()
    {
        save = SaveLoadSystem.Instance;
        red.value = save.Data.playerColor_r;
        green.value = save.Data.playerColor_g;
        blue.value = save.Data.playerColor_b;
        colorImage.color = new Color(red.value, green.value, blue.value);
    }

    /// <summary>
    /// 0 writes red, 1 green and 2 blue, while any other value only refreshes the preview. The save
    /// data changes at once, before Save is ever called.
    /// </summary>
    public void UpdateColor(int auugh)
    {
        switch (auugh)
        {
            case 0:
                save.Data.playerColor_r = red.value;
                break;
            case 1:
                save.Data.playerColor_g = green.value;
                break;
            case 2:
                save.Data.playerColor_b = blue.value;
                break;
        }
        colorImage.color = new Color(red.value, green.value, blue.value);
    }

    public void Save()
    {
        saved = true;
        save.Save("Save", true);
    }
}
