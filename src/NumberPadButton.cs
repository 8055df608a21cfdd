/*
 * A keypad digit for the locker round: a left click appends returningNumber to the display through
 * LockerGame.AddNumber.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NumberPadButton : ClickableObject
{
    public LockerGame microGame;

    private SpriteRenderer spriteRend;

    public Sprite[] buttonSprites;
    public int returningNumber;

    private void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }
    public override void Update()
    {
        // Reset before base.Update so the hold handler, called from it, can show the pressed
        // sprite for this frame only.
        spriteRend.sprite = buttonSprites[0];
        base.Update();
    }
    public override void OnLeftClick()
    {
        base.OnLeftClick();
        microGame.AddNumber( returningNumber );
    }

    public override void OnLeftClickHold()
    {
        base.OnLeftClickHold();
        spriteRend.sprite = buttonSprites[1];
    }
}
