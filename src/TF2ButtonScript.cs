/*
 * Recolors an optional icon and label between an unselected and a selected color as the pointer
 * enters and leaves the button. On click it returns them to unselected, so a pressed button does
 * not stay highlighted while the pointer rests on it. Start applies the unselected colors first,
 * and a missing icon or label is skipped.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TF2ButtonScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    private Button butt;
    public Image icon;
    public TMP_Text text;
    public Color iconColorUnselected;
    public Color iconColorSelected;
    public Color textColorUnselected;
    public Color textColorSelected;
    void Start()
    {
        butt = GetComponent<Button>();

        if(icon != null)
        {
            icon.color = iconColorUnselected;
        }

        if(text != null)
        {
            text.color = textColorUnselected;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (icon != null)
        {
            icon.color = iconColorSelected;
        }

        if (text != null)
        {
            text.color = textColorSelected;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (icon != null)
        {
            icon.color = iconColorUnselected;
        }

        if (text != null)
        {
            text.color = textColorUnselected;
        }
    }

    /// <summary>
    /// Resets to unselected even though the pointer is still over the button; it turns selected
    /// again only on the next enter.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if(icon != null)
        {
            icon.color = iconColorUnselected;
        }

        if(text != null)
        {
            text.color = textColorUnselected;
        }
    }

}
