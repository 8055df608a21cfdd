/*
 * Drives the School scene with typed input commands through `c.Play`, then checks the item
 * manager, the player, the game controller and the saved `Data` fields. Every test starts with
 * `Load`, which loads the scene, caches the player's item manager in `im` and puts the roamers
 * away. `Aim` stands the player at an offset from a named object and turns toward it. `Take` and
 * `Use` build on `Aim` to pick up an item or to apply one from slot 1. Results are read through
 * `Hotbar` (one name per slot), the sound log via `Count`, and the shop's dialogue box. The shop
 * tests call `Visit`, then `Talk`, then `Leave`, in that order.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The item jobs (I1-I9) from the School scene builder with typed commands, then the rules they rest on.</summary>
public class ItemTests : SceneTest
{
    /// <summary>
    /// Stays null until `Load` runs, so `Hotbar`, `ItemName` and the helpers that touch it only
    /// work after `Load`.
    /// </summary>
    ItemManager im;

    static GameObject Named(string name) => Commands.Named(name);
    /// <summary>
    /// Holds one nameID per inventory slot. The assertions expect "" for an empty slot, so the
    /// array also shows where the gaps are.
    /// </summary>
    string[] Hotbar => im.inventory.Select(i => i.nameID).ToArray();
    /// <summary>
    /// Label index 1 is the one the tests read for the selected item's name, including a durability
    /// suffix such as "Speed Coil (4s)".
    /// </summary>
    string ItemName => im.itemText[1].text;

    /// <summary>
    /// Defaults to story mode. A test that needs flags in `Data` sets them before calling this, so
    /// the scene starts with them.
    /// </summary>
    void Load(string mode = "story")
    {
        LoadSchool(mode);
        im = ps.itemManager;
        PutAwayRoamers();
    }

    // stands the player 4 units before the named object (on the given side), looking at it
    void Aim(string name, float dx = 0, float dz = -4)
    {
        // The offset is added to the object's world position with y unchanged. For example,
        // `Aim("Door 6", 4, 0)` stands the player 4 units on the +x side instead of the default -z
        // side.
        ps.transform.position = Named(name).transform.position + new Vector3(dx, 0, dz);
        // Turning toward the object puts it under the crosshair, so later click and rclick
        // commands land on it.
        c.Play("turn " + name);
    }

    void Take(string pickup)
    {
        Aim(pickup);
        // The short wait lets the pickup be processed before the caller asserts on the hotbar.
        c.Play("click " + pickup, "wait 0.1");
    }

    [Fact]
    public void ResumeClickedWithAPickupInTheCrosshairLeavesItInTheWorld()
    {
        Load();
        Aim("Quarter Pickup 1");
        // The Resume click happens while the pickup is still in the crosshair. The test requires
        // the menu to consume that click rather than collecting the item.
        c.Play("press escape", "wait 0.1", "click Resume", "wait 0.1");
        Assert.False(gc.gamePaused);
        Assert.True(Named("Quarter Pickup 1"));
        Assert.DoesNotContain("quarter", Hotbar);
    }

    [Fact]
    public void I1_HotbarSelectsShowsNameAndDurabilityLocksAndDrops()
    {
        Load();
        Take("Quarter Pickup 1");
        Take("Speed Coil Pickup");
        // With slot 0 selected and empty, the two pickups fill the first two slots in the order
        // they were taken.
        Assert.Equal(new[] { "quarter", "speed_coil" }, Hotbar.Take(2));
        Assert.Equal("Quarter", ItemName);
        // Selection wraps both ways. Pressing 9 selects index 8 and wheel -1 moves it to 0; from
        // 0, wheel 1 goes back to 8.
        c.Play("press 9", "wheel -1");
        Assert.Equal(0, im.itemSelected);
        c.Play("wheel 1");
        Assert.Equal(8, im.itemSelected);
        // The selector frame follows the selection to the on-screen slot.
        Assert.Equal(Named("Item Slot 9").transform.position, im.selector.transform.position);
        // Holding the right button for about a second drains the coil from its maximum of 5 to
        // about 4, which the label shows as "(4s)". The range below tolerates frame timing.
        c.Play("press 2", "hold rmb", "wait 1", "release rmb", "wait 0.1");
        Assert.Equal("Speed Coil (4s)", ItemName);
        var bar = im.itemSlots[1].durabilitySlider;
        Assert.True(bar.gameObject.activeInHierarchy);
        Assert.InRange(bar.value, 3.9f, 4.1f);
        Assert.Equal(5, bar.maxValue);
        // While locked, neither "press 1" nor the wheel moves the selection off index 1, and the
        // gray overlay is shown.
        im.ToggleItemLock();
        c.Play("press 1", "wheel 1");
        Assert.Equal(1, im.itemSelected);
        Assert.True(im.grayOut.activeSelf);
        // Q drops the held coil. Its slot becomes "", and one pickup appears 5 units in front of
        // the player, still carrying its drained durability.
        c.Play("press q", "wait 0.1");
        Assert.Equal("", Hotbar[1]);
        var dropped = UnityEngine.Object.FindObjectsOfType<PickupScript>().Single(p => p.itemNameID == "speed_coil");
        Assert.Equal(ps.transform.position + ps.transform.forward * 5, dropped.transform.position);
        Assert.InRange(dropped.item.itemFloat, 3.9f, 4.1f);
    }

    [Fact]
    public void I2_PickupsGoToTheSelectedOrFirstEmptySlotNotToAFullBarAndBob()
    {
        Load();
        // Child 0 is the sprite that bobs. After half a second it must have moved, staying between
        // 0.5 and 1 in local y.
        var sprite = Named("Quarter Pickup 2").transform.GetChild(0);
        float y = sprite.localPosition.y;
        c.Play("wait 0.5");
        Assert.NotEqual(y, sprite.localPosition.y);
        Assert.InRange(sprite.localPosition.y, 0.5f, 1f);
        // Selecting the empty index 2 first decides the placement. The first quarter goes to the
        // selected slot, the second to the first empty one, index 0.
        c.Play("press 3");
        Take("Quarter Pickup 1");
        Take("Quarter Pickup 2");
        Assert.Equal(new[] { "quarter", "", "quarter" }, Hotbar.Take(3));
        // The slot must not be the same instance that `GetItem` returns for the catalog entry.
        Assert.NotSame(im.GetItem("quarter"), im.inventory[0]);
        // Seven sodas plus the two quarters fill all nine slots. The credit card must then stay in
        // the world, and its theft sound must not play.
        for (int i = 0; i < 7; i++) im.CollectItem("bsoda");
        Take("Credit Card Pickup");
        Assert.True(Named("Credit Card Pickup").activeSelf);
        Assert.DoesNotContain("credit_card", Hotbar);
        Assert.Equal(0, Count("[sound] theft"));
    }

    [Fact]
    public void I3_RightClickUsesTheHeldItemOnWhatItIsAimedAt()
    {
        Load();
        Take("Quarter Pickup 1");
        Take("Quarter Pickup 2");
        c.Play("press 5");
        // Index 4 is empty, so right-clicking the machine there uses nothing and plays no quarter
        // sound.
        Aim("BSODAMachine", 0, -4);
        c.Play("rclick BSODAMachine", "wait 0.1");
        Assert.Equal(0, Count("[sound] quarter use"));
        // A quarter used on the soda machine turns that slot into a bsoda and plays the quarter
        // sound once.
        c.Play("press 1", "rclick BSODAMachine", "wait 0.1");
        Assert.Equal("bsoda", Hotbar[0]);
        Assert.Equal(1, Count("[sound] quarter use"));
        // Using the bsoda empties its slot, counts one shot and spawns exactly one spray clone.
        c.Play("rclick BSODAMachine", "wait 0.1");
        Assert.Equal("", Hotbar[0]);
        Assert.Equal(1, Data.bsodasShot);
        Assert.Single(Engine.Objects, g => g.name == "BSODA Spray(Clone)");
        // The tape lands in selected slot 0, which is empty again. Using it on the tape player
        // uses it up and leaves the quarter in slot 1.
        im.CollectItem("tape");
        Aim("TapePlayer");
        c.Play("rclick TapePlayer", "wait 0.1");
        Assert.Equal(1, Count("[sound] tape"));
        Assert.Equal(new[] { "", "quarter" }, Hotbar.Take(2));
        // A quarter still aimed at the tape player has no effect there, so it stays in its slot.
        c.Play("press 2", "hold rmb", "wait 0.1", "release rmb", "wait 0.1");
        Assert.Equal("quarter", Hotbar[1]);
    }

    // puts the item in slot 1 (selected) and right-clicks, aimed at the named object or at nothing
    void Use(string id, string target = null)
    {
        // `CollectItem` fills the selected slot only when it is empty. Items that stay in slot 1
        // because they did nothing must be cleared with `ResetItem` before the next `Use`.
        c.Play("press 1");
        im.CollectItem(id);
        c.Play(target == null ? "press rmb" : "rclick " + target, "wait 0.1");
    }

    [Fact]
    public void I3_ItemsOnThePlayerTakeEffectAndAreUsedUpOnlyWhenTheyWork()
    {
        Load();
        // Items used on the player need no target, so the player is simply moved to the origin.
        ps.transform.position = new Vector3(0, 0, 0);
        Use("zesty");
        // Zesty sets stamina to twice the maximum rather than capping it at the maximum.
        Assert.Equal(ps.maxStamina * 2, ps.stamina);
        Assert.Equal(190, Data.zestyCalories);
        Use("feastables");
        Assert.Equal(190, Data.feastCalories);
        Use("whistle");
        Assert.True(gc.marioScript.whistled);
        Use("clock");
        Assert.Same(gc.baldiScrpt, Engine.Objects.Single(g => g.name == "Alarm Clock(Clone)").GetComponent<AlarmClockScript>().baldi);
        Use("safety");
        Assert.Same(gc.firstPrizeScript, Engine.Objects.Single(g => g.name == "Safety Shuriken(Clone)").GetComponent<ShurikenScript>().lastPlace);
        Use("pipe");
        Assert.Equal(1, Count("[sound] pipe use"));
        Use("boots");
        Assert.True(ps.bootsActive && gc.boots.gameObject.activeSelf);
        Use("faculty_tag");
        Use("uber");
        Use("beastRepel");
        Assert.True(ps.mrBeasted && ps.ubered && ps.wearingRepel && ps.repelSlider.gameObject.activeSelf);
        // The water's effect is checked on an angry target, so the flag is set first.
        gc.craftScript.angry = true;
        Use("water");
        Assert.True(gc.craftScript.dying);
        Assert.Equal(1, Count("[sound] uber start (volume 0.5)"));
        // Every item from zesty to water was used up, which leaves all slots empty.
        Assert.All(Hotbar, id => Assert.Equal("", id));
        float walk = ps.walkSpeed;
        Use("fifteen_second_energy");
        // The energy item adds 7 to the walk speed for 15 seconds, then restores the earlier value
        // exactly.
        Assert.Equal(walk + 7, ps.walkSpeed);
        c.Play("wait 15");
        Assert.Equal(walk, ps.walkSpeed);
        // shields: used only below their cap (mini: half the hearts), kept at it
        ps.shield = ps.maxHealth / 2;
        Use("mini_shield");
        Assert.Equal("mini_shield", Hotbar[0]);
        // Clears the refused mini shield so the next `Use` finds slot 1 empty.
        im.ResetItem();
        Use("shield");
        // At half health-shield, a full shield raises the shield to `maxHealth`.
        Assert.Equal(ps.maxHealth, ps.shield);
        // At the cap, both the second shield and the chug jug are refused. The jug goes to slot 2
        // because slot 1 still holds the shield.
        Use("shield");
        Use("chug_jug");
        Assert.Equal(new[] { "shield", "chug_jug" }, Hotbar.Take(2));
        im.ResetItem();
        // spoop mode starts once
        Use("spoopinator");
        Assert.True(gc.spoopMode);
        Use("spoopinator");
        Assert.Equal("spoopinator", Hotbar[0]);
    }

    [Fact]
    public void I3_AimedItemsActOnlyOnTheirTargetAndTheCoilEndsItsSpeed()
    {
        Load();
        // Used while aimed at nothing, the lock does nothing and stays in the slot.
        Use("lock");
        Assert.Equal("lock", Hotbar[0]);
        // An x offset of -4 stands the player on the door's -x side, facing it.
        Aim("Swinging Door", -4, 0);
        c.Play("rclick Swinging Door", "wait 0.1");
        Assert.True(Named("Swinging Door").GetComponent<Door>().isLocked);
        Assert.Equal("", Hotbar[0]);
        Aim("Door 1", -4, 0);
        Use("nosquee", "Door 1");
        // The door receives three silent opens from the nosquee item.
        Assert.Equal(3, Named("Door 1").GetComponent<Door>().silentOpens);
        // The mystery key is refused on an ordinary door and stays in the slot.
        Use("mystery_key", "Door 1");
        Assert.Equal("mystery_key", Hotbar[0]);
        im.ResetItem();
        Aim("Door 6", 4, 0);
        Use("mystery_key", "Door 6");
        // On Door 6 the key unlocks the door, sets the saved flag and writes the save file of the
        // selected slot.
        Assert.True(Data.mysteryDoorOpen && !Named("Door 6").GetComponent<Door>().isLocked);
        Assert.True(File.Exists(Path.Combine(DataDir, "Save" + PlayerPrefs.GetInt("SelectedFile"))));
        Assert.Equal("", Hotbar[0]);
        Aim("ZestyMachine", 4, 0);
        Use("fake_quarter", "ZestyMachine");
        Use("quarter", "ZestyMachine");
        Assert.Equal("zesty", Hotbar[0]);
        im.ResetItem();
        Aim("PayPhone", -4, 0);
        Use("quarter", "PayPhone");
        Assert.Equal(1, Count("[sound] pay phone call"));
        Assert.Equal("", Hotbar[0]);
        var tm = UnityEngine.Object.FindObjectOfType<TaskManagingScript>();
        // The tasks are assigned with two targets each, so watering and erasing count. Both tools
        // stay in the hotbar after use.
        tm.assigned = tm.plantsTask = tm.chalkTask = true;
        tm.maxPlants = tm.maxChalk = 2;
        Aim("Plant 1", 0, 4);
        Use("watering_can", "Plant 1");
        Aim("Chalkboard 1", 4, 0);
        // The eraser goes to slot 2 so the watering can keeps slot 1.
        c.Play("press 2");
        im.CollectItem("eraser");
        c.Play("rclick Chalkboard 1", "wait 0.1");
        Assert.True(tm.plantObjects[0].watered && tm.chalkObjects[0].erased);
        Assert.Equal(new[] { "watering_can", "eraser" }, Hotbar.Take(2));
        // the coil doubles the speed while held, drains in seconds and ends the speed once at empty
        c.Play("press 3");
        im.CollectItem("speed_coil");
        // One second of holding doubles the speed multiplier, and releasing restores 1.
        c.Play("hold rmb", "wait 1");
        Assert.Equal(2, ps.speedMultiplier);
        c.Play("release rmb", "wait 0.1");
        Assert.Equal(1, ps.speedMultiplier);
        // Another 4.5 seconds brings the total hold to 5.5 seconds, more than the coil's 5, so the
        // slot empties. The use sound plays once per hold, twice in all, and about 5 seconds of
        // coil time are recorded.
        c.Play("hold rmb", "wait 4.5", "release rmb");
        Assert.Equal("", Hotbar[2]);
        Assert.Equal(1, ps.speedMultiplier);
        Assert.Equal(2, Count("[sound] speed coil use"));
        Assert.InRange(Data.timeWithSpeedCoil, 4.9f, 5.1f);
    }

    [Fact]
    public void I4_InventoryScreenMovesItemsToTheBackpackWhichTheSaveKeeps()
    {
        Load();
        Take("Quarter Pickup 1");
        Take("Speed Coil Pickup");
        // Tab opens the inventory screen, whose slot images are named after the items' sprites.
        c.Play("press tab", "wait 0.1");
        Assert.True(gc.inventory.gameObject.activeSelf);
        Assert.Equal("Quarter", Named("Inventory Slot 1").GetComponent<Image>().sprite.name);
        // Clicking a slot lifts its item out of the hotbar onto the ghost slot, which sits where
        // the clicked slot is.
        c.Play("click Inventory Slot 1", "wait 0.1");
        Assert.Equal("", Hotbar[0]);
        Assert.Equal(Named("Inventory Slot 1").transform.position, Named("Ghost Slot").transform.position);
        // The quarter goes to backpack slot 1. Picking up the coil from inventory slot 2 and
        // dropping it on the backpack swaps the two, and the quarter is then placed in inventory
        // slot 4. The backpack entry is saved in `Data.backpack` as a number.
        c.Play("click Backpack Slot 1", "click Inventory Slot 2", "click Backpack Slot 1", "click Inventory Slot 4", "wait 0.1", "press tab", "wait 0.1");
        Assert.Equal(new[] { "", "", "", "quarter" }, Hotbar.Take(4));
        Assert.Equal(27, Data.backpack[0]);
        // Reloading the scene reads the backpack back from the save.
        Load();
        Assert.Equal("speed_coil", im.backpack[0].nameID);
        // taking it out empties the saved slot (it came back before)
        c.Play("press tab", "wait 0.1", "click Backpack Slot 1", "click Inventory Slot 1");
        Assert.Equal(0, Data.backpack[0]);
        Assert.Equal("speed_coil", Hotbar[0]);
    }

    /// <summary>
    /// The shop script hangs off the game controller, and `DaveSays` reads its typewriter's current
    /// text.
    /// </summary>
    DaveShopScript shop => gc.daveShopScript;
    string DaveSays => shop.typewriter.textBox.text;

    // X shows the page, Z goes on, until the box closes or the buy options show
    void Talk()
    {
        // Each round shows the whole page and then advances. The loop stops after 12 rounds, so it
        // ends even if neither the box closes nor the options appear.
        for (int i = 0; i < 12 && shop.typewriter.gameObject.activeSelf && !shop.options.activeSelf; i++) c.Play("press x", "press z");
        c.Play("wait 0.1");
    }

    void Visit()
    {
        // Stands the player 6 units before the tent. The 1.1 second wait covers entering the shop
        // before its greeting is checked.
        Aim("Tent", 0, -6);
        c.Play("click Tent", "wait 1.1");
        Assert.True(gc.inShop && shop.gameObject.activeSelf);
        Assert.Equal("Yoo. What's up?", DaveSays);
        Talk();
    }

    void Leave()
    {
        // Leaving shows the farewell first. Pressing Z and waiting then closes the shop and locks
        // the mouse again.
        c.Play("click Leave", "wait 0.3");
        Assert.Equal("See ya.", DaveSays);
        c.Play("press z", "wait 1.1");
        Assert.False(gc.inShop || shop.gameObject.activeSelf);
        Assert.True(gc.mouseLocked);
    }

    [Fact]
    public void I5_DavesShopSellsForQuartersRefusesWithoutAndLetsThePlayerLeaveTwice()
    {
        Data.storyModeBeaten = Data.harryModeBeaten = true;
        Load();
        Take("Quarter Pickup 1");
        Take("Quarter Pickup 2");
        Take("Quarter Pickup 3");
        Visit();
        var item = Named("Shop Item 1").GetComponent<ShopItem>();
        // The offered item must come from one of the three rarity lists.
        Assert.Contains(item.nameID, shop.common.Concat(shop.uncommon).Concat(shop.rare));
        c.Play("click Shop Item 1", "wait 0.1");
        Assert.Equal(DaveDialogue.GetDialogue("Items", item.nameID)[0], DaveSays);
        // The portrait sprite is named "dave " followed by the item's first emotion index plus
        // one.
        Assert.Equal("dave " + (DaveDialogue.GetEmotions("Items", item.nameID)[0] + 1), shop.typewriter.imageToChange.sprite.name);
        Talk();
        Assert.True(shop.options.activeSelf);
        int price = im.GetItem(item.nameID).daveShopCost;
        c.Play("click Buy", "wait 0.1");
        Assert.Equal("Thank you for keeping me afloat.", DaveSays);
        // Buying removes as many quarters as the item's price from the three collected.
        Assert.Equal(3 - price, Hotbar.Count(id => id == "quarter"));
        Assert.Contains(item.nameID, Hotbar);
        // The bought shop item's object is destroyed, so its Unity null check is false.
        Assert.False(item);
        // With the quarters left, the mod menu cannot be afforded. The refusal leaves the flag
        // unset and returns to the buy options.
        c.Play("press x", "press z", "wait 0.1", "click Mod Menu Item", "wait 0.1");
        Talk();
        c.Play("click Buy", "wait 0.1");
        Assert.Equal("Nope, can't afford that.", DaveSays);
        Assert.False(Data.hasModMenu);
        c.Play("press x", "press z", "wait 0.1");
        Assert.True(shop.options.activeSelf);
        c.Play("click Deny");
        Leave();
        // A second visit and leave in a row must work just like the first.
        Visit();
        Leave();
    }

    [Fact]
    public void I6_CreditCardStealsAndTheAtmDeclinesItWithATimedMessage()
    {
        Load();
        Take("Credit Card Pickup");
        // Picking up the credit card plays the theft sound once.
        Assert.Equal(1, Count("[sound] theft"));
        c.Play("press rmb", "wait 0.1");
        Aim("ATM", 4, 0);
        c.Play("rclick ATM", "wait 0.1");
        // The alert shows and the decline sound plays at once. The panel stays hidden for the
        // first three seconds.
        Assert.True(Named("ATM Alert").activeSelf);
        Assert.Equal(1, Count("[sound] card declined"));
        // `Any` searches `Engine.Objects`, which finds the panel even while it is inactive.
        Assert.False(Any("ATM Panel").activeSelf);
        c.Play("wait 3");
        Assert.True(Named("ATM Panel").activeSelf);
        Assert.Contains(Named("ATM Message").GetComponent<TMP_Text>().text, new[] { "On closer inspection, the credit card seems to be made out of cardboard.. Is it just a prop?", Data.name + ".. i remember you're <color=#FF0000>THEFTS" });
        // A second use after the panel closes neither shows it again nor plays another decline,
        // and the card is kept.
        c.Play("wait 5", "rclick ATM", "wait 0.1");
        Assert.False(Any("ATM Panel").activeSelf);
        Assert.Equal(1, Count("[sound] card declined"));
        Assert.Equal("credit_card", Hotbar[0]);
    }

    /// <summary>
    /// `First` throws when no object has the name, so a misspelled name fails the test.
    /// </summary>
    static GameObject Any(string name) => Engine.Objects.First(g => g.name == name);

    [Fact]
    public void I7_DialogueBoxTypesPagesOnZShowsAllOnXAndCloses()
    {
        Load();
        var box = Named("Dialogue Box").GetComponent<DialogueManager>();
        // Right after loading, the box is still typing, with only 1 to 10 characters visible.
        Assert.InRange(box.textBox.maxVisibleCharacters, 1, 10);
        c.Play("press z");
        Assert.Equal(Dialogue.GetDialogue("Test", "flavor")[0], box.textBox.text);
        c.Play("press x");
        // After X, all of the characters on the page are visible.
        Assert.Equal(box.textBox.textInfo.characterCount, box.textBox.maxVisibleCharacters);
        c.Play("press z", "press x", "press z", "press x");
        Assert.Equal("* Perhaps try <gradient=\"yellowHighlight\">ACTing</gradient> instead?", box.textBox.text);
        // The background copy holds the same line with the rich-text tags removed.
        Assert.Equal("* Perhaps try ACTing instead?", box.backgroundTextBox.text);
        c.Play("press z");
        Assert.False(box.gameObject.activeSelf);
        // new lines for a box hidden with Disable are typed and paged as well
        box.Disable();
        box.SetText(Dialogue.GetDialogue("Test", "interactable"));
        c.Play("press x", "press z", "press x");
        Assert.Equal("* Perhaps try ACTing instead?", box.backgroundTextBox.text);
    }

    [Fact]
    public void I8_TheLunchLocksTheHotbarAndTheFountainGivesWaterWhileItLasts()
    {
        Load();
        Aim("Water Fountain");
        // Four clicks yield only three waters, leaving the fountain at "0/3" and slot 4 empty.
        for (int i = 0; i < 4; i++) c.Play("click Water Fountain", "wait 0.1");
        Assert.Equal(new[] { "water", "water", "water", "" }, Hotbar.Take(4));
        Assert.Equal("[LMB]\n0/3", Named("Fountain Text").GetComponent<TMP_Text>().text);
        var tm = UnityEngine.Object.FindObjectOfType<TaskManagingScript>();
        tm.assigned = tm.cafeTask = true;
        tm.maxLunch = 2;
        Aim("Lunch 1");
        // With the lunch held, "press 3" does not move the selection and the right button uses
        // nothing. The gray overlay shows the lock, and the water stays in slot 0.
        c.Play("click Lunch 1", "wait 0.1", "press 3", "press rmb", "wait 0.1");
        Assert.True(gc.heldLunch.gameObject.activeSelf && im.grayOut.activeSelf);
        Assert.Equal(0, im.itemSelected);
        Assert.Equal("water", Hotbar[0]);
    }

    [Fact]
    public void I9_LegacyDurabilitySliderShowsItsSlotsDurability()
    {
        Load();
        Take("Speed Coil Pickup");
        // A hold of 1.5 seconds drains the coil from 5 to about 3.5. The legacy slider shows that
        // value divided by 15, roughly 0.23.
        c.Play("hold rmb", "wait 1.5", "release rmb", "wait 0.1");
        Assert.InRange(gc.itemDurability[0], 3.4f, 3.6f);
        Assert.InRange(Named("Legacy Slider 1").GetComponent<Slider>().value, 3.4f / 15, 3.6f / 15);
        // Slot 2 holds nothing, so its legacy slider reads 0.
        Assert.Equal(0, Named("Legacy Slider 2").GetComponent<Slider>().value);
    }

    [Fact]
    public void ShopAnnoyanceBuyingTheModMenuAndItsLongGoodbye()
    {
        Data.storyModeBeaten = Data.harryModeBeaten = true;
        Load();
        Visit();
        // Five attempts to buy the mod menu without quarters annoy Dave until he says "Stop it.".
        // Deny then resets the annoyance count to 0.
        for (int i = 0; i < 5; i++) c.Play("click Mod Menu Item", "wait 0.1", "press x", "press z", "press x", "press z", "press x", "press z", "press x", "press z", "press x", "press z", "press x", "click Buy", "wait 0.1", "press x", "press z", "wait 0.1");
        Assert.Equal("Stop it.", DaveSays);
        c.Play("click Deny");
        Assert.Equal(0, shop.typewriter.annoyances);
        // Six quarters are enough for the purchase, and none of them remain afterwards.
        for (int i = 0; i < 6; i++) im.CollectItem("quarter");
        c.Play("wait 0.1", "click Mod Menu Item", "wait 0.1");
        Talk();
        c.Play("click Buy", "wait 0.1", "press x", "press z", "wait 0.1");
        Assert.True(Data.hasModMenu && !shop.modMenu.activeSelf);
        Assert.DoesNotContain("quarter", Hotbar);
        c.Play("click Leave", "wait 0.1");
        // After buying the mod menu, leaving starts a longer goodbye instead of "See ya.".
        Assert.Equal("Oh yeah, by the way..", DaveSays);
    }
}
