/*
 * Shows the tent's second sprite if story mode is already beaten at Start. OpenShop then stops ps,
 * calls gc.daveShopScript.FadeIn on first entry, sets gc.inShop and calls gc.UnlockMouse.
 * interactCool counts down each frame after LeaveMeAlone sets it.
 */
using UnityEngine;

public class TentScript : MonoBehaviour
{
    public GameControllerScript gc;
    public PlayerScript ps;
    public float interactCool;
    public Sprite[] sprites;
    public SpriteRenderer tentSprite;
    void Start()
    {
        if (gc.currentSave.Data.storyModeBeaten)
        {
            tentSprite.sprite = sprites[1];
        }
    }

    void Update()
    {
        if (interactCool > 0)
        {
            interactCool -= Time.deltaTime;
        }
    }

    public void LeaveMeAlone()
    {
        interactCool = 2.25f;
    }

    public void OpenShop()
    {
        if(gc.currentSave.Data.storyModeBeaten)
        {
            ps.moveDirection = new Vector3(0, 0, 0);
            // Checking inShop first keeps a repeat call from fading in again.
            if (!gc.inShop)
            {
                gc.daveShopScript.FadeIn(1f);
            }
            gc.inShop = true;
            gc.UnlockMouse();
        }
    }
}
