/*
 * Draws one heart slot of the health bar. healthPosition is the slot's index. UpdateHeartStatus
 * compares it with the hp, shield and ghost values to pick sprites from arrays laid out in blocks.
 * Update animates the slot relative to ogPos: it jitters at low health and gives a periodic bump
 * during regeneration.
 */
using Taldi.JSON;
using UnityEngine;
using UnityEngine.UI;

public class HeartScript : MonoBehaviour
{
    public PlayerScript ps;
    public HealthSystem hs;

    [Header("Sprites")]
    public Sprite[] hearts;
    public Sprite[] shieldHearts;
    public Sprite[] uberHearts;
    public Sprite[] tankHearts;
    public Sprite[] borders;

    [Header("Renderers")]
    public Image heartBorderRenderer;
    public Image heartRenderer;
    public Image shieldHeartRenderer;
    public Image uberRenderer;

    [Header("Misc")]
    public int healthPosition;
    /// <summary>
    /// Rest position that every animation offset is added to. It must hold the slot's real layout
    /// position before Update runs.
    /// </summary>
    public Vector3 ogPos;

    public float regenAnimCoolDown = 1;
    float bumptoDefaultCoolDown = .05f;

    float animCoolDown;


    /// <summary>
    /// Call this after the slot has been laid out, so the animations shake around the new spot and
    /// not the old one.
    /// </summary>
    public void CorrectPosition()
    {
        ogPos = transform.localPosition;
    }
    private void Update()
    {
        // At 4 health or less the slot is moved every 0.05 s. The integer Random.Range(-1, 1)
        // excludes its maximum, so the vertical offset is only -1 or 0.
        if (ps.health <= 4)
        {
            animCoolDown -= Time.deltaTime;
            if (animCoolDown <= 0)
            {
                transform.localPosition = new Vector3(ogPos.x, ogPos.y + Random.Range(-1, 1), ogPos.z);
                animCoolDown = 0.05f;
            }
        }
        else
        {
            if (hs.regenAnimation)
            {
                if (bumptoDefaultCoolDown < 0)
                {
                    transform.localPosition = ogPos;
                }
                else bumptoDefaultCoolDown -= Time.deltaTime;
                // Once a second the slot jumps 4 units up. bumptoDefaultCoolDown then returns it
                // to ogPos about 0.05 s later. Adding 1 instead of assigning 1 keeps the period
                // steady when a frame overshoots.
                regenAnimCoolDown -= Time.deltaTime;
                if (regenAnimCoolDown <= 0)
                {
                    transform.localPosition = new Vector3(ogPos.x, ogPos.y + 4, ogPos.z);
                    bumptoDefaultCoolDown = 0.05f;
                    regenAnimCoolDown += 1;
                }
            }
            else
            {
                transform.localPosition = ogPos;
            }
        }
        
    }

    public void UpdateHeartStatus(int hp, int shield = 0, bool hardcore = false, bool light = false, bool uber = false, int uberFrame = 0, int ghosthp = 0)
    {
        if (uber)
        {
            uberRenderer.sprite = uberHearts[uberFrame];
            uberRenderer.gameObject.SetActive(true);
        }
        else
        {
            if (uberRenderer.gameObject.activeInHierarchy)
            {
                uberRenderer.gameObject.SetActive(false);
            }
        }

        // Sprite arrays are indexed as a state offset, plus 6 for hardcore, plus 3 for light. The
        // state offset is 2 when the value is above this slot, 1 when it equals it, and 0
        // otherwise. Example: hardcore, not light, hp 5, slot 3 gives hearts[2 + 6] = hearts[8].
        heartBorderRenderer.sprite = borders[light == true ? 1 : 0];

        shieldHeartRenderer.sprite = shieldHearts[(hardcore == true ? 6 : 0)
                + (light == true ? 3 : 0)];

        heartRenderer.sprite = hearts[(hardcore == true ? 6 : 0)
            + (light == true ? 3 : 0)];


        if (shield > healthPosition)
        {
            shieldHeartRenderer.sprite = shieldHearts[2 + (hardcore == true ? 6 : 0)
                + (light == true ? 3 : 0)];
        }

        if (shield == healthPosition)
        {
            shieldHeartRenderer.sprite = shieldHearts[1 + (hardcore == true ? 6 : 0)
                + (light == true ? 3 : 0)];
        }

        // Slots beyond maxHealth use the tank sprites, which have no light block. The early return
        // skips the normal and ghost heart logic for these slots.
        if (healthPosition > ps.maxHealth)
        {
            if (hp > healthPosition)
            {
                heartRenderer.sprite = tankHearts[2 + (hardcore == true ? 6 : 0)];
            }

            if (hp == healthPosition)
            {
                heartRenderer.sprite = tankHearts[1 + (hardcore == true ? 6 : 0)];
            }
            
            return;
        }

        if (hp > healthPosition)
        {
            heartRenderer.sprite = hearts[2 + (hardcore == true ? 6 : 0)];
        }

        if (hp == healthPosition)
        {
            heartRenderer.sprite = hearts[1 + (hardcore == true ? 6 : 0)];
        }

        // Ghost health overrides the heart sprite only when light is set. A ghost-filled slot past
        // the real hp gets the extra +3, so it uses the light block.
        if(ghosthp > healthPosition && light)
        {
            heartRenderer.sprite = hearts[2 + (hardcore == true ? 6 : 0) + (healthPosition > hp ? 3 : 0)];
        }

        if (ghosthp == healthPosition && light)
        {
            heartRenderer.sprite = hearts[1 + (hardcore == true ? 6 : 0) + 3];
        }
    }
}
