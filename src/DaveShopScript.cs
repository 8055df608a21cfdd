/*
 * Runs Dave's shop screen. Clicking an item sets its price and shows its pitch. Buy counts the
 * quarters in the first nine inventory slots and then either charges them and grants the item or
 * shows a refusal. Deny closes the pitch, and Leave plays a goodbye. All speech goes through
 * SetDialogue, which resets the shared typewriter and loads lines and sprite indices from
 * DaveDialogue. Each frame, Update sets isTalking from whether the typewriter is active and shows
 * or hides the mod menu and mystery key items from the saved player data.
 */
using UnityEngine;

public class DaveShopScript : MonoBehaviour
{
    [Header("Assets")]
    public GameControllerScript gc;
    public ItemManager itemManager;
    public GameObject currentItemImage;
    public DaveDialogueManager typewriter;
    public Sprite[] daveSprites;
    public GameObject options;
    [Header("States")]
    public bool inspectingItem = false;
    public bool isLeaving = false;
    public bool isTalking;

    [Header("Key Items")]
    public GameObject modMenu;
    public GameObject mysteryKey;

    [Header("Shop")]
    public string currentItem;
    public int price;
    /// <summary>
    /// While false, ItemClick recalculates price on each click. TriggerDialogue sets it back to
    /// false.
    /// </summary>
    bool failSafe;
    public bool modMenuYoink;
    public string[] common;
    public string[] uncommon;
    public string[] rare;
    public int modMenuPrice;
    public void TriggerDialogue()
    {
        failSafe = false;
    }

    public void Leave()
    {
        if (!typewriter.gameObject.activeSelf && !isLeaving)
        {
            isLeaving = true;

            if (modMenuYoink)
            {
                SetDialogue("Dave", "byeModMenu");
                modMenuYoink = false;
            }
            else
            {
                SetDialogue("Dave", "bye");
            }
        }
    }

    public void ItemClick()
    {
        if (!failSafe)
        {
            // mod_menu takes its price from modMenuPrice. Every other item uses its daveShopCost
            // from the item manager.
            if (currentItem == "mod_menu")
            {
                price = modMenuPrice;
            }
            else
            {
                price = itemManager.GetItem(currentItem).daveShopCost;
            }
        }

        SetDialogue("Items", currentItem.ToString());
    }

    public void GetObject(GameObject reqObject)
    {
        // Ignored while Dave is talking, so the item image kept here stays the one being
        // discussed. Buy destroys this object when the purchase succeeds.
        if (!isTalking)
        {
            currentItemImage = reqObject;
        }
    }

    void CloseDialogue()
    {
        typewriter.Disable();
    }

    public void SetDialogue(string type, string ID)
    {
        // The reset comes before the new lines, sprites and indices are set, so a new conversation
        // starts clean even if the previous one was mid-way.
        typewriter.ResetWriter();
        typewriter.sprites = daveSprites;
        typewriter.inputText = DaveDialogue.GetDialogue(type, ID);
        typewriter.spriteIndex = DaveDialogue.GetEmotions(type, ID);
        typewriter.isInteractable = true;
        typewriter.gameObject.SetActive(true);
    }

    public void Buy()
    {
        int amountOfCoins = 0;

        // Only slots 0 to 8 are checked, and each slot whose nameID is "quarter" counts as one
        // coin. The inventory therefore needs at least nine entries.
        for (int i = 0; i < 9; i++)
        {
            if (itemManager.inventory[i].nameID == "quarter")
            {
                amountOfCoins++;
            }
        }

        Debug.Log("Player has " + amountOfCoins.ToString() + "Quarters");
        options.SetActive(false);

        // Example: with 2 quarters and a price of 3, this fails and the refusal branch runs.
        if (amountOfCoins >= price)
        {
            itemManager.DrainItemType("quarter", price);
            if (currentItem != "mod_menu")
            {
                itemManager.CollectItem(currentItem, false, null);
            }
            else
            {
                // mod_menu is not put in the inventory. Ownership goes into the save data, which
                // is written at once. The flag makes the next Leave play the "byeModMenu" speech.
                modMenuYoink = true;
                gc.currentSave.Data.hasModMenu = true;
                gc.currentSave.Save("Save", true);
            }

            Destroy(currentItemImage);
            inspectingItem = false;
            // The pitch is disabled first and then SetDialogue reopens the typewriter with the
            // thank-you line.
            CloseDialogue();
            SetDialogue("Dave", "purchase");
        }
        else
        {
            CloseDialogue();
            // Counts unaffordable attempts. Deny sets it back to 0, and from the fifth attempt on
            // Dave says "stop" instead of "notEnough".
            typewriter.annoyances++;

            if (typewriter.annoyances >= 5)
            {
                SetDialogue("Dave", "stop");
            }
            else
            {
                SetDialogue("Dave", "notEnough");
            }
        }
    }

    public void Deny()
    {
        CloseDialogue();
        options.SetActive(false);
        typewriter.annoyances = 0;
        inspectingItem = false;
    }

    public void FadeIn(float time)
    {
        // FadeIn and FadeOut only set the game controller's fade fields. The fade itself is
        // carried out by the controller.
        gc.fade = true;
        gc.fadeTime = time;
        gc.fadeIn = true;
    }

    public void FadeOut(float time)
    {
        gc.fade = true;
        gc.fadeTime = time;
        gc.fadeIn = false;
    }

    void Update()
    {
        if (typewriter.gameObject.activeSelf)
        {
            isTalking = true;
        }
        else
        {
            isTalking = false;
        }
        // A new random pitch between 0.8 and 1.2 is chosen every frame.
        typewriter.pitchRange = Random.Range(0.8f, 1.2f);

        PlayerData data = Singleton<SaveLoadSystem>.Instance.Data;

        // The mod menu is offered only after harryModeBeaten and only until it is owned. Buying it
        // sets hasModMenu, so it disappears on the next frame.
        if (!data.hasModMenu && data.harryModeBeaten)
        {
            modMenu.SetActive(true);
        }
        else
        {
            modMenu.SetActive(false);
        }

        // mysteryKey may be left unassigned. When it is assigned, it is shown until the save
        // records the mystery door as open.
        if (mysteryKey != null)
        {
            if (!data.mysteryDoorOpen)
            {
                mysteryKey.SetActive(true);
            }
            else
            {
                mysteryKey.SetActive(false);
            }
        }
    }
}
