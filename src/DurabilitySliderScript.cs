/*
 * Shows the durability of item slot id as a slider value and as a fill colour between minColor and
 * maxColor, both scaled from gc.itemDurability[id] out of 15.
 */
using UnityEngine;
using UnityEngine.UI;

public class DurabilitySliderScript : MonoBehaviour
{
    public int id;
    public GameControllerScript gc;
    public Slider slider;
    public bool copied = false;
    public Image sliderFill;
    public Color minColor;
    public Color maxColor;

    public float chillOut = 2;

    void Update()
    {
        if (chillOut > 0 && copied == true)
        {
            chillOut -= Time.deltaTime;
        }
        if (copied == true)
        {
            // Example: a durability of 6 gives 6 / 15 = 0.4. The fill colour updates even when
            // copied is false.
            slider.value = gc.itemDurability[id] / 15f;
        }
        sliderFill.color = Color.Lerp(minColor, maxColor, gc.itemDurability[id] / 15f);
    }
}
