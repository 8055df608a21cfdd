/*
 * Shows an item's sprite in a UI image; UpdateSlot changes only the image and leaves the stack
 * text and durability widgets as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemDisplay : MonoBehaviour
{
    public Image itemImage;
    public TMP_Text stackText;

    [Header("Durability")]
    public Slider durabilitySlider;
    public Image durabilityBar;
    public Image durabilityBG;
    public Gradient durabilityGradient;

    public void UpdateSlot(Item updateItem)
    {
        itemImage.sprite = updateItem.itemSprite;
    }
}
