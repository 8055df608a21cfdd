/*
 * The keypad's confirm key: a click asks LockerGame to check the code, and as with the digit keys,
 * the idle sprite is set before base.Update so a hold can override it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NumberPadOkay : ClickableObject
{
    public LockerGame microGame;

    private SpriteRenderer spriteRend;
    public Sprite[] buttonSprites;
    private void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }
    public override void Update()
    {
        spriteRend.sprite = buttonSprites[0];
        base.Update();
    }
    public override void OnLeftClick()
    {
        microGame.CheckCode();
        base.OnLeftClick();
    }

    public override void OnLeftClickHold()
    {
        spriteRend.sprite = buttonSprites[1];
    }
}
