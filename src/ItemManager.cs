/*
 * Runs the player's item hotbar. Each frame it reads mouse and number-key input to pick a slot,
 * uses or holds the selected item, and keeps the slot icons, durability bars, selector and name
 * labels in step with the inventory array. Empty slots hold a reference to itemPool.itemIndex[0].
 * Items placed by CollectItem and ReplaceItem are clones, so per-slot values such as itemFloat are
 * not shared with the pool. lastHeldItem links the hold path to OnItemHoldEnd, so a held effect
 * ends once on release, slot change or drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour
{
	[Header("Essentials")]
	public TMP_Text[] itemText;
	public PlayerScript player;
	public GameControllerScript gameController;
	public ItemDisplay[] itemSlots;
	public GameObject selector;
	/// <summary>
	/// Cached in Awake from the main camera; its rotation orients dropped pickups and thrown items.
	/// </summary>
	private new Transform camera;
	private SaveLoadSystem currentSave;
	/// <summary>
	/// While true, Update skips using items and GetItemChangeInput ignores slot changes;
	/// ToggleItemLock flips it and shows grayOut to match.
	/// </summary>
	private bool locked;
	public GameObject grayOut;

	//Inventory
	[Header("Inventory")]
	public Item[] inventory;
	public Item[] backpack;
	/// <summary>
	/// Start allocates the arrays with these sizes, and ChangeItemSelection wraps at
	/// inventoryLength.
	/// </summary>
	public int inventoryLength = 9;
	public int backpackLength = 9;
	/// <summary>
	/// Index into both inventory and itemSlots of the slot in hand; scrolling and number keys keep
	/// it between 0 and inventoryLength - 1.
	/// </summary>
	public int itemSelected;
	public ItemPool itemPool;

	//Audio
	[Header("Audio")]
	AudioSource itemSource;
	public AudioSource theftSource;
	public AudioClip quarterUse;
	public AudioClip pipeUse;
	public AudioClip marioWhistle;
	public AudioClip bsodaSpray;
	public AudioClip wdSpray;
	public AudioClip speedCoilUse;
	public AudioClip uberStart;
	public AudioClip medigunHeal;
    public AudioClip medigunFade;
    public AudioClip uberEnd;
    public AudioClip theft;

	[Header("Item Objects")]
	public PickupScript itemPrefab;
	[Space]
	public GameObject bsoda;
	public GameObject pipe;
	public GameObject alarmClock;
	public GameObject safetyStar;

	/// <summary>
	/// nameID of the item whose hold effect is running, or "" when none; clearing it right after
	/// OnItemHoldEnd keeps the end effect from firing twice.
	/// </summary>
	private string lastHeldItem = "";

	void Awake()
	{
		camera = Camera.main.transform;
	}

	// Start is called before the first frame update
	void Start()
	{
		currentSave = Singleton<SaveLoadSystem>.Instance;

		itemSelected = 0;

		itemSource = GetComponent<AudioSource>();

		// Replaces any inspector-assigned arrays with fresh ones of the configured lengths before
		// InitializeInventories fills them.
		inventory = new Item[inventoryLength];
		backpack = new Item[backpackLength];

		InitializeInventories();
	}

	public void InitializeInventories()
	{
	    // The hotbar starts with every slot empty, while the backpack is rebuilt from saved pool
	    // indexes; the save's backpack array needs at least backpackLength entries, each a valid
	    // index into itemIndex.
	    for (int i = 0; i < inventory.Length; i++)
        {
            inventory[i] = itemPool.itemIndex[0];
        }

		for (int i = 0; i < backpack.Length; i++)
		{
			backpack[i] = itemPool.itemIndex[currentSave.Data.backpack[i]];
		}

		foreach (ItemDisplay slot in itemSlots)
		{
			// Only hotbar icons are reset here; backpack icons are left alone.
			slot.itemImage.sprite = itemPool.itemIndex[0].itemSprite;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// When paused (timeScale 0) or during learning, no item input, effects, selection or HUD
		// updates happen this frame.
		if (Time.timeScale == 0f || gameController.learningActive)
			return;

		ItemEffects();

		if (!locked)
		{
			// A use fires once on the frame the right button goes down; the hold path below runs
			// every frame it stays down, and only for the speed coil.
			if (Input.GetMouseButtonDown(1) && !gameController.learningActive)
			{
				UseItem();
			}
			if (inventory[itemSelected].nameID == "speed_coil")
			{
				if (Input.GetMouseButton(1) && !gameController.learningActive)
				{
					UseItemHold();
				}
				else
				{
					// On release the hold effect is ended once and the marker cleared.
					if (lastHeldItem != "")
						OnItemHoldEnd(lastHeldItem);
					lastHeldItem = "";
				}
			}
		}

		//Testing items
		if (Input.GetKeyDown(KeyCode.Q))
		{
			// Drops the selected item five units in front of the player.
			CreateDroppedItem(true, player.transform.position + (player.transform.forward * 5f));
		}

		GetItemChangeInput();
		UpdateSelectorPosition();
		UpdateDurabilities();
		UpdateItemName();
	}

	public void ItemEffects()
	{
		switch (inventory[itemSelected].nameID)
		{
		}
	}

	void UpdateSelectorPosition()
	{
		selector.transform.position = itemSlots[itemSelected].transform.position;
	}

	void ChangeItemSelection(bool goRight)
	{
		// Ends any running hold effect before switching, so the speed coil's boost does not carry
		// into another slot. With inventoryLength 9, going right from 8 wraps to 0 and going left
		// from 0 wraps to 8.
		if (lastHeldItem != "")
		{
			OnItemHoldEnd(lastHeldItem);
			lastHeldItem = "";
		}

		player.doomHand.switchingItem = true;

		if (goRight)
		{
			itemSelected++;
			if (itemSelected > inventoryLength - 1)
			{
				itemSelected = 0;
			}

			return;
		}

		itemSelected--;
		if (itemSelected < 0)
		{
			itemSelected = inventoryLength - 1;
		}
	}

	void UpdateItemName()
	{
		Item itemInHand = inventory[itemSelected];
		ItemDisplay display = itemSlots[itemSelected];

		itemText[0].text = itemInHand.itemName;
		itemText[1].text = itemInHand.itemName;

		if (inventory[itemSelected].nameID == "speed_coil")
		{
			// For the speed coil, itemFloat holds the seconds left, so 2.37 shows as "(2.4s)"
			// after the name.
			itemText[0].text = itemInHand.itemName + " (" + System.Math.Round(itemInHand.itemFloat, 1).ToString() + "s)";
			itemText[1].text = itemInHand.itemName + " (" + System.Math.Round(itemInHand.itemFloat, 1).ToString() + "s)";
		}
	}

	void UpdateDurabilities()
	{
		for (int i = 0; i < inventory.Length; i++)
		{
			ItemDisplay display = itemSlots[i];

			if (inventory[i].hasDurability)
			{
				Slider durabilitySlider = display.durabilitySlider;
				Image durabilityBar = display.durabilityBar;

				// The bar is switched on only once itemFloat drops below the full amount; the
				// gradient takes the remaining fraction, so 1.5 of 3 evaluates at 0.5.
				if (inventory[i].itemFloat < inventory[i].itemDurabilityAmount)
				{
					EnableDurabilityBar(display, true);

					durabilitySlider.maxValue = inventory[i].itemDurabilityAmount;
					durabilitySlider.value = inventory[i].itemFloat;
					durabilityBar.color = display.durabilityGradient.Evaluate(inventory[i].itemFloat / inventory[i].itemDurabilityAmount);
				}
			}
			else
			{
				EnableDurabilityBar(display, false);
			}
		}
	}

	void EnableDurabilityBar(ItemDisplay display, bool Bool) //Because I CBA to redo everything because I didnt want to add a bool to all of the countless effects, this is being used
	{
		display.durabilityBar.gameObject.SetActive(Bool);
		display.durabilitySlider.gameObject.SetActive(Bool);
		display.durabilityBG.gameObject.SetActive(Bool);
	}

	void GetItemChangeInput()
	{
		if (locked)
			return;

		//Scrolling
		if (Input.GetAxis("Mouse ScrollWheel") < 0f)
		{
			ChangeItemSelection(true);
		}

		if (Input.GetAxis("Mouse ScrollWheel") > 0f)
		{
			ChangeItemSelection(false);
		}

		//Keyboard input
		for (int i = 0; i < 9; i++)
		{
			
			// Alpha1 + i maps keys 1 to 9 onto slots 0 to 8; the first pressed key wins and the
			// method returns.
			if (Input.GetKeyDown(KeyCode.Alpha1 + i))
			{
				if (lastHeldItem != "")
				{
					OnItemHoldEnd(lastHeldItem);
					lastHeldItem = "";
				}
				itemSelected = i;
				player.doomHand.switchingItem = true;
				return;
			}
		}
	}

	//Inventory action functions
	public void ChangeItemInventory(int index, Item dueItem)
	{
		// Stores the given Item object itself, not a clone, so later changes to that object show
		// in this slot.
		inventory[index] = dueItem;
		itemSlots[index].itemImage.sprite = dueItem.itemSprite;

		player.doomHand.switchingItem = true;

		UpdateItemName();
	}

	public void CollectItem(string nameID, bool inheritItemData = false, Item itemToCopy = null)
	{
        Item item;

		// With inheritItemData the passed item's values, such as remaining durability, are kept;
		// otherwise a clone of the pool entry for nameID is used, and GetItem falls back to the
		// empty item for an unknown id.
		if (inheritItemData)
		{
			item = CloneItem(itemToCopy);
		}
		else
		{
			item = CloneItem(GetItem(nameID));
		}

		if (item != null && item.nameID == "credit_card" && !theftSource.isPlaying)
		{
            theftSource.Play();
            // Taking the card is Mr Beast's cue: his pre-fight stops this theme and leads into the battle.
            if (FindObjectOfType<MrBeastScript>() is MrBeastScript beast) beast.StartCoroutine(beast.BeastPreFight());
        }

		//Check for empt item slots
		if (inventory[itemSelected].nameID == "")
		{
			// An empty selected slot is filled first; otherwise the first slot still referencing
			// the default item takes the new item.
			player.doomHand.switchingItem = true;
			
			inventory[itemSelected] = item;
			itemSlots[itemSelected].itemImage.sprite = item.itemSprite;

			UpdateItemName();

			return;
		}

		// If no slot holds the default item, the collected item is not stored anywhere.
		for (int i = 0; i < inventory.Length; i++)
		{
			//CAVEAT
			//Initially I wanted to do "inventory[i].nameID == """ (comparing the nameIDs) because it'd only return the default item BUT this prevents designated slot icon changes
			//Therefore InitializeInventory and ResetItem() WILL break if you change the default item without going through the exceptions through here
			if (inventory[i] == itemPool.itemIndex[0])
			{
				inventory[i] = item;
				itemSlots[i].itemImage.sprite = item.itemSprite;
				break;
			}
		}

		UpdateItemName();
	}

	public void CreateDroppedItem(bool isPlayerDropped, Vector3 dropPos, string itemToCreate = "") //Makes a pickup item in the world
	{
		if (isPlayerDropped)
		{
			// A player drop needs a non-empty selected item not flagged cannotBeDropped; otherwise
			// nothing happens.
			if (inventory[itemSelected].nameID != "")
			{
				if (!inventory[itemSelected].cannotBeDropped)
				{
					// A held speed coil is ended first, so its speed change is undone before the
					// item leaves the hand.
					if (lastHeldItem == inventory[itemSelected].nameID)
					{
						OnItemHoldEnd(lastHeldItem);
						lastHeldItem = "";
					}

					// The clone keeps values like itemFloat, and passing true to SetItem makes the
					// pickup carry them.
					Item item = CloneItem(inventory[itemSelected]);

					PickupScript itemPickup = Instantiate(itemPrefab, dropPos, camera.rotation);
					itemPickup.GetComponent<PickupScript>().SetItem(item.nameID, true, item);

					ResetItem();
				}
			}
		}
		else
		{
			// World-spawned pickups are built from the id alone, with no inherited data.
			PickupScript itemPickup = Instantiate(itemPrefab, dropPos, camera.rotation);
			itemPickup.GetComponent<PickupScript>().SetItem(itemToCreate, false, null);
		}
	}

	public void DrainItemType(string nameID, int amount = 1) //Amount is the amonut of items to drain
    {
		// Clears up to amount matching slots, front to back: amount 1 with the item in slots 2 and
		// 5 clears only slot 2. A negative amount never reaches zero, so every match is cleared.
		// switchingItem is set whichever slot is cleared.
		for (int i = 0; i < inventory.Length; i++)
		{
			if (inventory[i].nameID == nameID && amount != 0)
			{
				Debug.Log("Item Lost");
				inventory[i] = itemPool.itemIndex[0];
				itemSlots[i].itemImage.sprite = itemPool.itemIndex[0].itemSprite;

				player.doomHand.switchingItem = true;

				amount--;
			}
		}
	}

	public void LoseItem(string nameID, bool loseMultiple = false, int amount = -1) //Amount is the amonut of items to lose UP to.
	{
		// -1 means the limit is the slot count. Without loseMultiple only the first match goes;
		// with it and amount 2, the first two matches go.
		if (amount == -1)
			amount = inventory.Length;

		for (int i = 0; i < inventory.Length; i++)
		{
			if (inventory[i].nameID == nameID)
			{
				Debug.Log("Item Lost");
				inventory[i] = itemPool.itemIndex[0];
				itemSlots[i].itemImage.sprite = itemPool.itemIndex[0].itemSprite;

				// The hand animation is triggered only when the slot in hand is the one emptied.
				if (i == itemSelected)
				{
					player.doomHand.switchingItem = true;
				}

				if (!loseMultiple)
					break;

				amount--;

				if (amount == 0)
					break;
			}
		}
	}

	public Item GetItem(string nameID)
	{
		// An unknown id returns the default empty item; the loop never stops early, so if ids
		// repeat the last match wins.
		Item toReturn = itemPool.itemIndex[0];

		for (int i = 0; i < itemPool.itemIndex.Length; i++)
		{
			if (itemPool.itemIndex[i].nameID == nameID)
			{
				toReturn = itemPool.itemIndex[i];
			}
		}

		return toReturn;
	}

	public bool CheckForItem(string nameID)
	{
		// Returns true at the first slot whose nameID matches, logging each id it checks on the
		// way.
		for (int i = 0; i < inventory.Length; i++)
		{
            Debug.Log(inventory[i].nameID);
			if (inventory[i].nameID == nameID)
            {
                Debug.Log("AAAAAAAA");
				return true;
			}
		}

        Debug.Log("eeeeee");
        return false;
	}

	public bool CheckInventoryFull()
	{
		for (int i = 0; i < inventory.Length; i++)
		{
			// Empty here means nameID "", whereas CollectItem finds free slots by reference to the
			// default item.
			if (inventory[i].nameID == "")
				return false;
		}

		return true;
	}

	public bool CheckInventoryEmpty()
	{
        for (int i = 0; i < inventory.Length; i++)
        {
            if (inventory[i].nameID != "")
                return false;
        }

		return true;
    }

	public void ReplaceItem(Item itemToReplace)
	{
		// The slot gets a clone, while the icon comes from the source item.
		inventory[itemSelected] = CloneItem(itemToReplace);

		itemSlots[itemSelected].itemImage.sprite = itemToReplace.itemSprite;

		UpdateItemName();
	}

	public Item CloneItem(Item itemToClone)
	{
		// Copies each listed field into a new Item, so a slot can change values like itemFloat
		// without touching the pool asset. Any Item field not listed keeps its default, so a new
		// field must be added here to survive pickups, drops and replacements.
		return new Item()
		{
			itemName = itemToClone.itemName,
			itemSprite = itemToClone.itemSprite,
			nameID = itemToClone.nameID,
			itemStack = itemToClone.itemStack,
			maxItemStack = itemToClone.maxItemStack,
			hasDurability = itemToClone.hasDurability,
			itemDurabilityAmount = itemToClone.itemDurabilityAmount,
			itemInt = itemToClone.itemInt,
			itemFloat = itemToClone.itemFloat,
			changesInHarryMode = itemToClone.changesInHarryMode,
			harryNameID = itemToClone.harryNameID,
			cannotBeStored = itemToClone.cannotBeStored,
			cannotBeDropped = itemToClone.cannotBeDropped
		};
	}

	public void ResetItem()
	{
		// Puts the empty item back in the selected slot and mirrors it into the same index of
		// gameController.inventory.slots, which must have at least as many entries as inventory.
		inventory[itemSelected] = itemPool.itemIndex[0];

		itemSlots[itemSelected].UpdateSlot(inventory[itemSelected]);
		gameController.inventory.slots[itemSelected].image.sprite = inventory[itemSelected].itemSprite;
		gameController.inventory.slots[itemSelected].itemHolding = inventory[itemSelected];

		player.doomHand.switchingItem = true;

		UpdateItemName();
	}

	void UseItemHold()
	{
		bool raycast;
		RaycastHit hit;

        raycast = Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)), out hit, player.itemReach);

		if (inventory[itemSelected].nameID == "")
		{
			lastHeldItem = "";
			return;
		}

        switch (inventory[itemSelected].nameID)
		{
			case "speed_coil":

				// item is the same object as the slot's, so the drain below changes the slot's
				// itemFloat directly.
				Item item = inventory[itemSelected];

				// The start sound plays once per hold, when lastHeldItem first takes this id.
				if (lastHeldItem != inventory[itemSelected].nameID)
				{
					itemSource.PlayOneShot(speedCoilUse);
					lastHeldItem = inventory[itemSelected].nameID;
				}

				player.MultPlayerSpeed(2f); //2x speed

				// itemFloat counts down the seconds held; 3 seconds last about 180 frames at 60
				// fps.
				item.itemFloat -= Time.deltaTime;

				currentSave.Data.timeWithSpeedCoil += Time.deltaTime; //For stats

				// When it runs out, the spent object is refilled, the slot is emptied, and the
				// hold effect ends at once because the slot no longer holds a speed coil.
				if (item.itemFloat <= 0f)
				{
					item.itemFloat = item.itemDurabilityAmount; //resets the item float
					ResetItem();

					OnItemHoldEnd(lastHeldItem);
					lastHeldItem = "";
				}

				UpdateItemName();

				break;

			default:
				player.MultPlayerSpeed(1f);
				break;
		}
    }

	void OnItemHoldEnd(string itemNameID)
    {
        switch (itemNameID) //When you stop holdng your mouse button or switching items
        {
            case "speed_coil":
                // Called on release, slot change, drop, and when the coil runs out.
                player.DividePlayerSpeed(1f);
                break;
        }
    }

	void UseItem()
	{
		bool raycast;
		RaycastHit hit;

        // Ray from the screen centre up to player.itemReach; cases that need a target check
        // raycast before using hit.
        raycast = Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)), out hit, player.itemReach);

		if (inventory[itemSelected].nameID == "")
			return;

		switch (inventory[itemSelected].nameID)
		{
			//CONSUMABLE ITEMS (<<--- Clicking on them removes them from the inventory)
			case "zesty":

				// Stamina is set, not added, to twice its maximum.
				player.stamina = player.maxStamina * 2f; //200% stamina
				player.HealPlayer(4);

				currentSave.Data.zestyCalories += 190;

				ResetItem();

				break;

            case "lock":

				if (raycast && hit.collider.tag == "SwingingDoor")
				{
					hit.collider.GetComponent<Door>().LockDoor(15f);

					ResetItem();
				}

                break;

            case "whistle":

				gameController.marioScript.whistled = true;
				gameController.marioScript.pipeCoolDown = 0f;

				itemSource.PlayOneShot(marioWhistle);

				ResetItem();

				break;

			case "bsoda":

				Instantiate(bsoda, player.transform.position, camera.rotation);

				ResetItem();

				player.ResetGuilt("drink", 1f);

				itemSource.PlayOneShot(bsodaSpray);

				currentSave.Data.bsodasShot++;

				break;

			case "quarter":

				// With no hit the quarter stays in hand.
				if (!raycast)
					return;

				if (hit.collider.name == "BSODAMachine")
				{
					// Emptying the slot first lets CollectItem put the bought item straight into
					// the same selected slot.
					ResetItem();
					CollectItem("bsoda");

					itemSource.PlayOneShot(quarterUse);
				}
				else if (hit.collider.name == "ZestyMachine")
				{
					ResetItem();
					CollectItem("zesty");

					itemSource.PlayOneShot(quarterUse);
				}
				else if (hit.collider.name == "PayPhone")
				{
					// The pay phone answers through TapePlayerScript, just like the tape player.
					hit.collider.gameObject.GetComponent<TapePlayerScript>().Play();
					ResetItem();
				}

				break;

			case "tape":

				if (!raycast)
					return;

				if (hit.collider.name == "TapePlayer")
				{
					hit.collider.gameObject.GetComponent<TapePlayerScript>().Play();
					ResetItem();
				}

				break;

			case "clock":

				// The spawned alarm clock is given the game controller's baldiScrpt reference.
				Instantiate(alarmClock, player.transform.position, camera.rotation).GetComponent<AlarmClockScript>().baldi = gameController.baldiScrpt;

				ResetItem();

				break;

			case "nosquee": //silences the door you press it on

                if (!raycast)
                    return;

                if (hit.collider.tag == "Door")
				{
					hit.collider.gameObject.GetComponent<Door>().SilenceDoor();
					ResetItem();

					itemSource.PlayOneShot(wdSpray);
				}

				break;

			case "safety":

				ShurikenScript thrownStar = Instantiate(safetyStar, player.transform.position, camera.rotation).GetComponent<ShurikenScript>();

				thrownStar.lastPlace = gameController.firstPrizeScript;
				thrownStar.sniper = gameController.playtimeScript;
				thrownStar.gc = gameController;

                ResetItem();

				break;

			case "boots":

				player.ActivateBoots();
				StartCoroutine(BootAnimation());
				ResetItem();

				break;

			case "pipe":

				// The pipe goes 1.5 units ahead of the player at height 4, spawned as a popup and
				// not as marioSpawned.
				Vector3 position = new Vector3(player.transform.position.x, 4f, player.transform.position.z) + (player.transform.forward * 1.5f);
				SpawnPipe(position, true, false);

				ResetItem();
				break;

			case "mini_shield":

                // Usable only while shield is below half of maxHealth; it adds a quarter and
                // clamps at half. With maxHealth 8 and shield 3, it adds 2 to reach 5, then clamps
                // to 4.
                if (player.shield < player.maxHealth / 2)
                {
                    player.HealPlayer(player.maxHealth / 4, true);

					if (player.shield > player.maxHealth / 2)
						player.shield = player.maxHealth / 2;

					ResetItem();
				}

                break;

            case "shield":

                // Adds half of maxHealth, capped at maxHealth, and is refused when the shield is
                // already full.
                if (player.shield < player.maxHealth)
                {
                    player.HealPlayer(player.maxHealth / 2, true);

                    if (player.shield > player.maxHealth)
                        player.shield = player.maxHealth;

                    ResetItem();
                }

                break;

            case "chug_jug":

                // Refills both shield and health by maxHealth each, but only when the shield is
                // not full.
                if (player.shield < player.maxHealth)
                {
                    player.HealPlayer(player.maxHealth, true);
                    player.HealPlayer(player.maxHealth, false);

                    ResetItem();
                }

                break;

            // The watering can, eraser and credit card act on their target without emptying the
            // slot.
            case "watering_can":

                if (!raycast)
                    return;

                if (hit.collider.CompareTag("Plant"))
                {
                    hit.collider.gameObject.GetComponent<PlantScript>().Water();
                }

                break;

            case "fake_quarter":

                if (!raycast)
                    return;

                if (hit.collider.name == "BSODAMachine" || hit.collider.name == "ZestyMachine" || hit.collider.name == "PayPhone")
                {
                    ResetItem();
                }

                break;

            case "eraser":

                if (!raycast)
                    return;

                if (hit.collider.CompareTag("Chalkboard"))
                {
                    hit.collider.gameObject.GetComponent<ChalkBoardScript>().Erase();
                }

                break;

            //Better snacks
            case "water": //heals 1 life

                player.HealPlayer(1);
                player.stamina += 25f;

                // Water also starts craftScript's death once; setting dying keeps the trigger and
                // sound from repeating.
                if (gameController.craftScript.angry && !gameController.craftScript.dying)
                {
                    gameController.craftScript.anim.SetTrigger("die");
                    gameController.craftScript.dying = true;
                    gameController.craftScript.audioDevice.PlayOneShot(gameController.craftScript.die);
                }

                ResetItem();

				break;

            case "feastables":

                player.HealPlayer(2);
                player.stamina += 75f;

                currentSave.Data.feastCalories += 190;

                ResetItem();

                break;

            case "faculty_tag":

                player.mrBeasted = true;
                player.mrBeastTimer = 30f;

                ResetItem();

                break;

			case "credit_card":

				if (!raycast)
					return;

                if (hit.collider.tag == "ATM")
                {
                    hit.collider.gameObject.GetComponent<ATM>().Decline();
                }

                break;

			case "mystery_key":

                if (!raycast)
                    return;

                if (hit.collider.tag == "Door")
				{
					Door doorScript = hit.collider.gameObject.GetComponent<Door>();

					// Works only on a mystery door not yet opened in the save; the flag is saved
					// at once, so the door stays open across runs.
					if (doorScript.isMysteryDoor && !currentSave.Data.mysteryDoorOpen)
					{
						doorScript.UnlockDoor();
						currentSave.Data.mysteryDoorOpen = true;
						currentSave.Save("Save", true);
						ResetItem();
					}
				}

				break;

			case "uber":

				player.ubered = true;
				player.uberTimer = 15f;

				itemSource.PlayOneShot(uberStart, 0.5f);
				itemSource.PlayOneShot(medigunHeal, 0.5f);

				ResetItem();

				break;

			case "fifteen_second_energy":

				// Stamina is set to twice its maximum, and the +7 speed is undone by gp after 15
				// seconds; repeated uses each add and later remove their own 7.
				player.stamina = player.maxStamina * 2;

				player.walkSpeed += 7f;
				player.runSpeed += 7f;

				ResetItem();

				StartCoroutine(gp());

                break;

			case "spoopinator":

				// The spoopinator is consumed only when CheckIfCanSpoop succeeds.
				CheckIfCanSpoop();

				break;

			case "beastRepel":
				
				itemSource.PlayOneShot(wdSpray);
				player.wearingRepel = true;
				player.repelTimer = 30;
				player.repelSlider.gameObject.SetActive(true);
                ResetItem();

                break;
        }
	}

	IEnumerator gp()
    {
		// WaitForSeconds uses scaled time, so the removal below is delayed by pauses.
		yield return new WaitForSeconds(15f);
		player.walkSpeed -= 7f;
		player.runSpeed -= 7f;
    }

	public void SpawnPipe(Vector3 position, bool popup = false, bool marioSpawned = false)
	{
        GameObject spawnedPipe = Instantiate(pipe, position, Quaternion.identity); 

        PipeScript sPipe = spawnedPipe.GetComponent<PipeScript>();

		sPipe.popupPipe = popup;
		sPipe.player = player;

		// Popup pipes get a 60-second lifetime.
		if (popup)
			sPipe.lifeTime = 60f; //Popups disappear after 1 minute
		sPipe.gc = gameController;

		// Mario-spawned pipes become gameController.spawnedPipe; a non-popup one is also logged.
		if (marioSpawned)
			gameController.spawnedPipe = spawnedPipe.transform;

		itemSource.PlayOneShot(pipeUse);

        if (marioSpawned && !popup)
		{
			Debug.Log("setting spawned pipe");
			gameController.spawnedPipe = spawnedPipe.transform;
		}
	}

	IEnumerator BootAnimation()
	{
        // The boots image slides from y 375 to -375 at 375 units per second, taking about 2
        // seconds. It stays hidden until 15 seconds have passed since the start, then slides back
        // up over about 2 more.
        float time = 15;
        float height = 375;
        Vector3 vec = new Vector3();

        gameController.boots.gameObject.SetActive(true);

        while (height > -375)
        {
            height -= 375 * Time.deltaTime;

            time -= Time.deltaTime;

            vec = gameController.boots.localPosition;
            vec.y = height;
            gameController.boots.localPosition = vec;

            yield return null;
        }

        // Snaps to the exact end point, since the last frame's step overshoots it.
        vec = gameController.boots.localPosition;
        vec.y = -375;
        gameController.boots.localPosition = vec;

        gameController.boots.gameObject.SetActive(false);

        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        gameController.boots.gameObject.SetActive(true);

        while (height < 375)
        {
            height += 375 * Time.deltaTime;

            vec = gameController.boots.localPosition;
            vec.y = height;
            gameController.boots.localPosition = vec;

            yield return null;
        }

        vec = gameController.boots.localPosition;
        vec.y = 375f;
        gameController.boots.localPosition = vec;

        gameController.boots.gameObject.SetActive(false);
    }

    public void ConvertItemsToDelta() //Intended to create items that have been scrambled after pressing one of the buttons
	{

		for (int i = 0; i < inventory.Length; i++)
		{
			if (inventory[i].nameID != "")
			{
				
			}
		}
	}

	public void ToggleItemLock()
	{
		locked = !locked;
		grayOut.SetActive(locked);
	}

	public void CheckIfCanSpoop() //Called by the Spoopinator item
	{
        // Does nothing if spoop mode is already on or the player cannot spoop; otherwise it
        // activates it, calls GetAngry(0.8f) on baldiScrpt and consumes the item.
        if (gameController.spoopMode)
            return;

        if (!player.canSpoop)
			return;

		gameController.ActivateSpoopMode();
		gameController.baldiScrpt.GetAngry(0.8f);

		ResetItem();
	}
}
