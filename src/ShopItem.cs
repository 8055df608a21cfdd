/*
 * Picks a random stock item for one shop slot at start and forwards clicks on it to the shop. A
 * roll of 1–10 chooses a rarity pool, a random name from that pool's array on the shop, and the
 * item's sprite from the shop's item manager. Mystery-key slots skip the roll and keep what the
 * Inspector set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public DaveShopScript shop;
    public string nameID;
    public Image spriteImage;
    public int pool;
    public bool mysteryKey;

    void Start()
    {
        if (!mysteryKey)
        {
            // The integer Range excludes 11, giving 1–10: 1–6 is common (60%), 7–9 uncommon (30%)
            // and 10 rare (10%).
            int rarityRoll = Random.Range(1, 11);

            if (rarityRoll <= 6)
            {
                pool = 1;
            }
            else if(rarityRoll <=9)
            {
                pool = 2;
            }
            else
            {
                pool = 3;
            }

            switch (pool)
            {
                case 1:
                    nameID = shop.common[Random.Range(0, shop.common.Length)];
                    break;
                case 2:
                    nameID = shop.uncommon[Random.Range(0, shop.uncommon.Length)];
                    break;
                case 3:
                    nameID = shop.rare[Random.Range(0, shop.rare.Length)];
                    break;
            }
            spriteImage.sprite = shop.itemManager.GetItem(nameID).itemSprite;
        }
    }

    public void ClickMoment()
    {
        // Clicks are ignored while the shop is talking. Otherwise the shop's fields are set before
        // ItemClick, so they hold this item when that runs.
        if (!shop.isTalking)
        {
            shop.inspectingItem = true;
            shop.currentItem = nameID;
            shop.ItemClick();
        }
    }
}
