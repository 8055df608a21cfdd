/*
 * A clickable quarter: clicking it puts a quarter into the item slot, sets collected on
 * QuarterGame and hides the object. In an impossible round it looks like, and yields, a randomly
 * chosen item instead, and collected is set back to false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class QuarterObject : ClickableObject
{
    public QuarterGame microGame;
    public Image itemSlot;
    public TMP_Text itemText;

    private SpriteRenderer spriteRend;
    public Sprite quarter;

    [Header("Random Selection")]
    public Sprite[] itemSprites;
    public string[] itemNames;
    [Space]
    private int randomValue;

    private void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        spriteRend.sprite = quarter;
        // The same index reads itemSprites and itemNames, so entries at each index belong
        // together.
        randomValue = UnityEngine.Random.Range(0, itemSprites.Length);
        if (microGame.impossible)
            spriteRend.sprite = itemSprites[randomValue];
    }

    public override void OnLeftClick()
    {
        base.OnLeftClick();

        itemText.text = "Quarter";
        itemSlot.sprite = quarter;
        microGame.collected = true;
        if (microGame.impossible)
        {
            microGame.collected = false;
            itemText.text = itemNames[randomValue];
            itemSlot.sprite = itemSprites[randomValue];
        }
        gameObject.SetActive(false);
    }
}
