/*
 * Holds the state shared by all inventory slots: the slot list, the item in hand, the ghost slot
 * and the slot an item was taken from. DrawInventory copies nine main inventory items into slots 0
 * to 8 and nine backpack items into slots 9 to 17. This needs at least 18 slots and nine entries
 * in each array.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryScript : MonoBehaviour
{
    public ItemManager itemManager;

    public List<InventoryItemSlot> slots;
    public InventoryItemSlot slotOnHold;
    
    public Item itemInHand;
    public InventoryItemSlot ghostItemSlot;
    public bool holdingItem;


    public void DrawInventory()
    {
        for (int i = 0; i < 18; i++)
        {
            if (i < 9)
            {
                Debug.Log(i);
                slots[i].image.sprite = itemManager.inventory[i].itemSprite;
                slots[i].itemHolding = itemManager.inventory[i];
            }
            else
            {
                    Debug.Log(i - 9);
                    slots[i].image.sprite = itemManager.backpack[i - 9].itemSprite;
                    slots[i].itemHolding = itemManager.backpack[i - 9];
            }
        }
    }

    private void Start()
    {
        // The hand starts with the empty item, which slot clicks compare against by nameID.
        itemInHand = itemManager.itemPool.itemIndex[0];
    }

    private void Update()
    {
    }
}
