/*
 * Handles one clickable inventory slot that moves items between itself and the hand held in
 * InventoryScript. The ghost slot follows the mouse to show the held item. A slot's index in
 * inventory.slots decides where it is stored: slots 0 to 8 go through
 * ItemManager.ChangeItemInventory, and slots 9 and up write both itemManager.backpack and the
 * save's backpack. An item whose nameID is "" counts as empty, and itemIndex[0] is the item used
 * to clear a slot or the hand.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Taldi.Trophy;

public class InventoryItemSlot : MonoBehaviour
{

    // Reference to item in slot
    public Item itemHolding;
    public Image image;
    public InventoryScript inventory;
    public bool ghost; // Determines if this is the object going around during holding too.
    public bool isMainSlot; // This for saving our backpack.

    private void Update()
    {
        //Ghost
        if (ghost && itemHolding.nameID != "")
        {
            transform.position = Input.mousePosition;
        }
    }


    public void MousePress()
    {
        if (itemHolding.nameID != "") // Slot not empty
        {
            // Swap case: the slot takes the hand's item, and the slot's old item becomes the hand
            // and ghost item.
            if (inventory.itemInHand.nameID != "") // Already holding item
            {
                Debug.Log("swap item");
                // Return to slot already holding
                Item previousHoldItem = itemHolding;

                itemHolding = inventory.itemInHand;
                image.sprite = itemHolding.itemSprite;
                if (isMainSlot)
                {
                    inventory.itemManager.ChangeItemInventory(inventory.slots.IndexOf(this), itemHolding);
                }
                else
                {
                    // Swapping into the backpack updates the live array and the save's backpack.
                    inventory.itemManager.backpack[inventory.slots.IndexOf(this) - 9] = itemHolding;
                    // Subtracting 9 maps slot 9 to backpack entry 0, and the save stores the
                    // item's itemInt rather than the item.
                    inventory.itemManager.gameController.currentSave.Data.backpack[inventory.slots.IndexOf(this) - 9] = itemHolding.itemInt;
                }

                inventory.ghostItemSlot.itemHolding = previousHoldItem;
                inventory.ghostItemSlot.image.sprite = previousHoldItem.itemSprite;
                inventory.itemInHand = previousHoldItem;
            }
            else // Not holding item
            {
                // Pickup case: the slot is cleared to itemIndex[0], and the save's backpack entry
                // becomes 0.
                Debug.Log("yoink item");
                inventory.itemInHand = itemHolding;
                inventory.slotOnHold = this;
                if (isMainSlot)
                {
                    inventory.itemManager.ChangeItemInventory(inventory.slots.IndexOf(inventory.slotOnHold), inventory.itemManager.itemPool.itemIndex[0]);
                } else
                {
                    inventory.itemManager.backpack[inventory.slots.IndexOf(this) - 9] = inventory.itemManager.itemPool.itemIndex[0];
                    inventory.itemManager.gameController.currentSave.Data.backpack[inventory.slots.IndexOf(this) - 9] = 0;
                }
                
                inventory.ghostItemSlot.itemHolding = itemHolding;
                inventory.ghostItemSlot.image.sprite = itemHolding.itemSprite;

                itemHolding = inventory.itemManager.itemPool.itemIndex[0];
                image.sprite = itemHolding.itemSprite;
            }
        }
        else
        {
            // Clicking an empty slot drops whatever is in the hand into it. With an empty hand,
            // the slot simply gets the empty item again, and the hand and ghost are reset.
            Debug.Log("unyoink item");
            itemHolding = inventory.itemInHand;
            image.sprite = itemHolding.itemSprite;
            if (isMainSlot)
            {
                inventory.itemManager.ChangeItemInventory(inventory.slots.IndexOf(this), itemHolding);
            } else
            {
                inventory.itemManager.backpack[inventory.slots.IndexOf(this) - 9] = itemHolding;
                inventory.itemManager.gameController.currentSave.Data.backpack[inventory.slots.IndexOf(this) - 9] = itemHolding.itemInt;
            }

            inventory.ghostItemSlot.itemHolding = inventory.itemManager.itemPool.itemIndex[0];
            inventory.ghostItemSlot.image.sprite = inventory.ghostItemSlot.itemHolding.itemSprite;
            inventory.slotOnHold = null;
            inventory.itemInHand = inventory.itemManager.itemPool.itemIndex[0];
        }
    }
}
