/*
 * Animates the on-screen hand. It bobs with the player's speed, dips down and back when the shown
 * item sprite differs from the selected slot's, and plays a rising entrance while harryIntro is
 * set. Each frame Update works out whether anything is held, then runs one motion by priority: the
 * entrance, then the item swap, otherwise the normal bob. The entrance and the swap share
 * switchTimer and set it back to 0 when they finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandMovement : MonoBehaviour
{
    public PlayerScript player;
    public ItemManager itemManager;
    public float vel;
    public float targetVel;
    Vector3 handPos;
    public float tickTimer;
    CharacterController cc;
    private Holding item;
    public Image HeldItem;
    Image img;
    public bool switchingItem = false;
    public bool harryIntro;
    public float switchTimer;
    public Sprite[] handSprites;
    enum Holding { NONE, GENERAL, LUNCH, SHURIKEN, SODA }
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        handPos = transform.localPosition;
        img = GetComponent<Image>();
        cc = player.GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        // An empty itemName marks an empty slot. This sets item, which RenderSprite reads.
        if (itemManager.inventory[itemManager.itemSelected].itemName != "")
        {
            item = Holding.GENERAL;
        }
        else
        {
            item = Holding.NONE;
        }

        if (harryIntro)
        {
            switchTimer += Time.deltaTime * 2;
            HarryHandEntrance();
        }
        else if (switchingItem)
        {
            switchTimer += Time.deltaTime * 1.25f;
            SwapItem();
        }
        else
        {
            HandMove();
        }

        // The sprite is compared every frame. A mismatch starts a swap, and a swap already running
        // just carries on until switchTimer reaches 2.
        if (HeldItem.sprite != itemManager.itemSlots[itemManager.itemSelected].itemImage.sprite)
        {
            switchingItem = true;
        }
    }

    void RenderSprite()
    {
        switch (item)
        {
            case Holding.NONE:
                img.sprite = handSprites[0];
                break;
            case Holding.GENERAL:
                img.sprite = handSprites[1];
                break;
        }
    }

    void SwapItem()
    {
        // Mathf.Lerp clamps t to 0–1. The hand sinks to -112.5 by 0.75. In the next phase
        // switchTimer - 1 is clamped to 0 until the timer reaches 1, so the hand snaps to -150 and
        // stays there. It then rises back to rest at 2. At 1.25× speed the whole swap takes about
        // 1.6 s.
        if (switchTimer <= 0.75f)
        {
            float lerpValue = Mathf.Lerp(0, -150, switchTimer);
            transform.localPosition = handPos + new Vector3(0, lerpValue, 0);
        }
        else if (switchTimer <= 2f)
        {
            float lerpValue = Mathf.Lerp(-150, 0, switchTimer - 1);
            // The held sprite is updated during the rise, so the new item comes up with the hand.
            HeldItem.sprite = itemManager.inventory[itemManager.itemSelected].itemSprite;
            transform.localPosition = handPos + new Vector3(0, lerpValue, 0);
        }
        else if (switchTimer >= 2f)
        {
            switchTimer = 0;
            switchingItem = false;
        }
    }
    public void HarryHandEntrance()
    {
        if (switchTimer < 0.05f)
        {
            transform.localPosition = new Vector3(0, -100, 0);
        }
        else
        {
            player.doomHand.transform.parent.localPosition = new Vector3(0, -86, 0);
        }
        // At double speed, switchTimer - 1 stays clamped to 0 for the first 0.5 s, keeping the
        // hand 150 below rest. It then rises to rest by switchTimer 2, one second in.
        if (switchTimer < 2f)
        {
            float lerpValue = Mathf.Lerp(-150, 0, switchTimer - 1);
            transform.localPosition = handPos + new Vector3(0, lerpValue, 0);
        }
        else
        {
            Debug.Log("done");
            switchTimer = 0;
            harryIntro = false;
        }
    }

    void HandMove()
    {
        // Scales the 0.2 smoothing by the frame-to-fixed-step ratio. Example: a 0.01 s frame with
        // a 0.02 s fixed step gives 0.5, so vel moves 10% of the way toward the target that frame.
        float timeScale = Time.deltaTime / Time.fixedDeltaTime;

        if (cc.enabled == true && player.inObjectasks == false)
        {
            // Example: a speed of 5 gives a sway size of 4. A disabled controller or the
            // inObjectasks flag keeps the hand still.
            targetVel = cc.velocity.magnitude / 1.25f;
        }
        else
        {
            targetVel = 0;
        }
        // tickTimer wraps within 0–2, which is one full sine period. At a rate of 1.09375, one
        // cycle takes about 1.83 s.
        tickTimer += Time.deltaTime * 1.09375f;

        if (tickTimer > 2)
        {
            tickTimer -= 2;
        }

        vel = Mathf.Lerp(vel, targetVel, 0.2f * timeScale);

        // x sways by sin × vel, while y drops below -94 by |cos| × vel, which dips twice per sway
        // cycle. With vel at 0 the hand rests at (0, -94), and this ignores the handPos captured
        // in Start.
        transform.localPosition = new Vector3(Mathf.Sin(tickTimer * Mathf.PI) * vel, -94 - Mathf.Abs(Mathf.Cos(tickTimer * Mathf.PI) * vel), 0);
    }
}
