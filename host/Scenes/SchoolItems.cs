// The School scene's item part: the item pool (the game's item data), the ItemManager with the hotbar HUD, the
// inventory screen with the backpack, the hand's link, the item prefabs and world pickups, the machines and objects
// the items act on (by the names and tags ItemManager checks), Dave's tent and shop, the ATM, the water fountain, the
// dialogue box and the durability sliders (the lunches, pipe and NPCs are the world part's). Plain values where the
// code gives none: machines along the hallway walls between the first and second rooms (z 22-34), a swinging door
// south-east and the tent south-west of the start, three quarters, a speed coil and a credit card in front of it.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class SchoolParts
{
    public ItemManager items;
}

public static partial class Scenes
{
    // The item pool (the ItemPool asset): the index is the item's itemInt (the backpack save keeps it); the price in
    // quarters is the one Dave says. Entry 0 is the empty item.
    static readonly (string id, string name, int price)[] ItemTable =
    {
        ("", "", 0), ("quarter", "Quarter", 0), ("bsoda", "BSODA", 1), ("zesty", "Zesty Bar", 1), ("lock", "Door Lock", 0),
        ("whistle", "Mario Whistle", 1), ("tape", "Tape", 0), ("clock", "Alarm Clock", 1), ("nosquee", "WD-NoSquee", 0),
        ("safety", "Safety Shuriken", 1), ("boots", "Big Boots", 0), ("pipe", "Warp Pipe", 2), ("mini_shield", "Mini Shield", 0),
        ("shield", "Shield Potion", 1), ("chug_jug", "Chug Jug", 3), ("watering_can", "Watering Can", 0),
        ("fake_quarter", "Fake Quarter", 1), ("eraser", "Eraser", 0), ("water", "Water", 0), ("feastables", "Feastables", 0),
        ("faculty_tag", "Faculty Tag", 0), ("credit_card", "Credit Card", 0), ("mystery_key", "Mystery Key", 1),
        ("uber", "Uber", 3), ("fifteen_second_energy", "15 Second Energy", 2), ("spoopinator", "Spoopinator", 0),
        ("beastRepel", "Beast Repel", 0), ("speed_coil", "Speed Coil", 0),
    };

    public static ItemPool ItemPoolAsset()
    {
        var pool = new ItemPool { name = "ItemPool" };
        pool.itemIndex = ItemTable.Select((t, i) => new Item
        {
            nameID = t.id, itemName = t.name, itemSprite = Sprite(i == 0 ? "empty slot" : t.name), itemInt = i, daveShopCost = t.price,
            harryNameID = "", cannotBeDropped = t.id == "mystery_key", // the key to the mystery door stays with the player
            hasDurability = t.id == "speed_coil", itemDurabilityAmount = t.id == "speed_coil" ? 5 : 0, itemFloat = t.id == "speed_coil" ? 5 : 0,
        }).ToArray();
        return pool;
    }

    static partial void AddItems(SchoolParts s)
    {
        var gc = s.gc;
        var ps = s.player;
        var hud = s.hud;
        var pool = ItemPoolAsset();
        var empty = pool.itemIndex[0];

        // the hotbar: nine slots along the bottom, each with its durability bar (shown below full), the selector,
        // the name and its shadow, the gray lock overlay
        var imGo = Obj("ItemManager");
        Audio(imGo);
        var im = s.items = ps.itemManager = ps.doomHand.itemManager = imGo.AddComponent<ItemManager>();
        im.itemPool = pool;
        ps.doomHand.HeldItem.sprite = empty.itemSprite;
        im.player = ps;
        im.gameController = gc;
        im.inventory = new Item[0];
        im.backpack = new Item[0];
        var gradient = new Gradient();
        gradient.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1) },
            new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        im.itemSlots = Enumerable.Range(0, 9).Select(i =>
        {
            float x = 600 + 90 * i;
            var d = Image("Item Slot " + (i + 1), hud, "item slot", x, 60).gameObject.AddComponent<ItemDisplay>();
            d.itemImage = Image("Item Image " + (i + 1), d.transform, null, x, 60);
            d.durabilityBG = Image("Durability BG " + (i + 1), d.transform, "durability bg", x, 20);
            d.durabilitySlider = Slider("Durability Slider " + (i + 1), d.transform, 0, 1, x, 20);
            d.durabilityBar = Image("Durability Bar " + (i + 1), d.durabilitySlider.transform, "durability bar", x, 20);
            d.durabilityGradient = gradient;
            foreach (var g in new Component[] { d.durabilityBG, d.durabilitySlider }) g.gameObject.SetActive(false);
            // the legacy slider of the slot, fed from gc.itemDurability (15 fills it)
            Add<DurabilitySliderScript>(Ui("Legacy Durability " + (i + 1), d.transform, x, 105), l =>
            {
                l.id = i; l.gc = gc; l.copied = true; l.minColor = Color.red; l.maxColor = Color.green;
                l.slider = Slider("Legacy Slider " + (i + 1), l.transform, 0, 1, x, 105);
                l.sliderFill = Image("Legacy Fill " + (i + 1), l.slider.transform, "durability bar", x, 105);
            });
            return d;
        }).ToArray();
        im.selector = Image("Item Selector", hud, "item selector", 600, 60).gameObject;
        im.itemText = new TMP_Text[] { Text("Item Name Shadow", hud, "", 962, 148), Text("Item Name", hud, "", 960, 150) };
        im.grayOut = Image("Hotbar Gray", hud, "hotbar gray", 960, 60).gameObject;
        im.grayOut.SetActive(false);
        var theftGo = Obj("Theft Sound", imGo.transform);
        im.theftSource = Audio(theftGo, true);
        im.theftSource.clip = im.theft = Clip("theft", 2);
        im.quarterUse = Clip("quarter use"); im.pipeUse = Clip("pipe use"); im.marioWhistle = Clip("mario whistle");
        im.bsodaSpray = Clip("bsoda spray"); im.wdSpray = Clip("wd spray"); im.speedCoilUse = Clip("speed coil use");
        im.uberStart = Clip("uber start"); im.medigunHeal = Clip("medigun heal"); im.medigunFade = Clip("medigun fade"); im.uberEnd = Clip("uber end");
        s.modMenu.itemManager = im;
        s.modMenu.itemNames = pool.itemIndex.Select(i => i.itemName).ToArray();

        // the boots overlay
        gc.boots = Image("Boots Overlay", hud, "boots", 960, 540).transform;
        gc.boots.gameObject.SetActive(false);

        // prefabs (the pipe is the world's): the pickup (its sprite bobs), the BSODA spray, the alarm clock, the safety shuriken
        var pickup = Engine.Prefab(Obj("Pickup"));
        Add<BoxCollider>(pickup, b => { b.size = new Vector3(1.5f, 2, 1.5f); b.isTrigger = true; });
        var pickupSprite = Obj("Pickup Sprite", pickup.transform, new Vector3(0, 0.75f, 0));
        pickupSprite.AddComponent<PickupAnimationScript>();
        im.itemPrefab = Add<PickupScript>(pickup, p => { p.spriteRend = pickupSprite.AddComponent<SpriteRenderer>(); p.itemNameID = ""; p.item = empty; });
        im.bsoda = Engine.Prefab(Obj("BSODA Spray"));
        Add<SpriteRenderer>(im.bsoda, r => r.sprite = Sprite("bsoda spray"));
        im.alarmClock = Engine.Prefab(Obj("Alarm Clock"));
        Audio(im.alarmClock);
        Add<AlarmClockScript>(im.alarmClock, a => a.ring = Clip("alarm ring", 3));
        im.safetyStar = Engine.Prefab(Obj("Safety Shuriken"));
        im.safetyStar.AddComponent<Rigidbody>();
        Add<SphereCollider>(im.safetyStar, c => { c.isTrigger = true; c.radius = 0.5f; });
        Add<ShurikenScript>(im.safetyStar, st => st.speed = 30);

        // world pickups in front of the start
        void Pickup(string name, string id, Vector3 at) =>
            Add<PickupScript>(Box(name, s.world, at, new Vector3(1.5f, 2, 1.5f), true).gameObject, p =>
            {
                var sprite = Obj("Pickup Sprite", p.transform, new Vector3(0, 0.75f, 0));
                sprite.AddComponent<PickupAnimationScript>();
                p.spriteRend = sprite.AddComponent<SpriteRenderer>();
                p.itemNameID = id;
                p.item = empty;
            });
        Pickup("Quarter Pickup 1", "quarter", new Vector3(-4, 0, -15));
        Pickup("Quarter Pickup 2", "quarter", new Vector3(-2, 0, -15));
        Pickup("Quarter Pickup 3", "quarter", new Vector3(0, 0, -15));
        Pickup("Speed Coil Pickup", "speed_coil", new Vector3(2, 0, -15));
        Pickup("Credit Card Pickup", "credit_card", new Vector3(4, 0, -15));

        // the machines and objects the items act on
        Box("BSODAMachine", s.world, new Vector3(-9, 0, 22), new Vector3(2, 6, 2));
        Box("ZestyMachine", s.world, new Vector3(-9, 0, 26), new Vector3(2, 6, 2));
        foreach (var (name, z, clip) in new[] { ("PayPhone", 22f, "pay phone call"), ("TapePlayer", 26f, "tape") })
        {
            var go = Box(name, s.world, new Vector3(9, 0, z), new Vector3(2, 6, 2)).gameObject;
            Audio(go);
            Add<TapePlayerScript>(go, t => t.tape = Clip(clip, 5));
        }
        var atm = Box("ATM", s.world, new Vector3(-9, 0, 34), new Vector3(2, 6, 2)).gameObject;
        atm.tag = "ATM";
        var atmPanel = Image("ATM Panel", hud, "message panel", 960, 300).gameObject;
        Add<ATM>(atm, a =>
        {
            a.alert = Obj("ATM Alert", atm.transform, new Vector3(0, 3.5f, 0));
            a.alert.AddComponent<SpriteRenderer>().sprite = Sprite("atm alert");
            a.alert.SetActive(false);
            a.declineSound = Clip("card declined");
            a.audioSource = Audio(atm);
            a.propText = Text("ATM Message", atmPanel.transform, "", 960, 300);
        });
        atmPanel.SetActive(false);
        var fountain = Box("Water Fountain", s.world, new Vector3(9, 0, 34), new Vector3(2, 4, 2)).gameObject;
        Add<WaterFountainScript>(fountain, f =>
        {
            f.itemManager = im; f.player = ps.transform; f.itemNameID = "water"; f.water = f.maxWater = 3;
            f.waterText = Text("Fountain Text", fountain.transform);
            f.waterText.transform.localPosition = new Vector3(0, 3, 0);
        });

        // a swinging door (the lock item's target) into the cafeteria, south-east of the start; the lunches are the chores'
        var swing = Box("Swinging Door", s.world, new Vector3(11, 0, -25), new Vector3(3, 10, 6), true).gameObject;
        swing.tag = "SwingingDoor";
        Audio(swing);
        Add<Door>(swing, d =>
        {
            d.barrier = Add<BoxCollider>(swing, b => b.size = new Vector3(1, 10, 6));
            d.frontWall = Obj("Swinging Front", swing.transform).AddComponent<MeshRenderer>();
            d.backWall = Obj("Swinging Back", swing.transform).AddComponent<MeshRenderer>();
            d.open = Materials("swinging open front", "swinging open back");
            d.closed = Materials("swinging closed front", "swinging closed back");
            d.mysteryDoorLocked = Materials("swinging locked");
            d.aud_DoorOpen = Clip("swing open"); d.aud_DoorClose = Clip("swing close"); d.aud_DoorLock = Clip("door lock");
            d.aud_DoorUnlock = Clip("door unlock"); d.aud_DoorTryLocked = Clip("door locked"); d.doorSpray = Clip("door spray");
        });

        // the inventory screen (Tab): the hotbar's nine slots over the backpack's nine, the item in hand follows the mouse
        var invGo = Ui("Inventory", hud, 960, 540);
        var inv = gc.inventory = invGo.AddComponent<InventoryScript>();
        inv.itemManager = im;
        inv.itemInHand = empty;
        inv.slots = Enumerable.Range(0, 18).Select(i =>
        {
            var b = Button(i < 9 ? "Inventory Slot " + (i + 1) : "Backpack Slot " + (i - 8), invGo.transform, null, null, 600 + 90 * (i % 9), i < 9 ? 400 : 600);
            var slot = b.gameObject.AddComponent<InventoryItemSlot>();
            slot.image = b.GetComponent<Image>();
            slot.image.sprite = empty.itemSprite;
            slot.inventory = inv; slot.isMainSlot = i < 9; slot.itemHolding = empty;
            b.onClick.AddListener(slot.MousePress);
            return slot;
        }).ToList();
        inv.ghostItemSlot = Add<InventoryItemSlot>(Image("Ghost Slot", invGo.transform, "empty slot", 960, 540).gameObject, g =>
        {
            g.image = g.GetComponent<Image>(); g.inventory = inv; g.ghost = true; g.itemHolding = empty;
        });
        invGo.SetActive(false);

        // Dave's tent (open once story mode is beaten) and the shop behind it (its own canvas, shown while in the shop)
        var tent = Box("Tent", s.world, new Vector3(-20, 0, -25), new Vector3(6, 6, 6)).gameObject;
        Add<TentScript>(tent, t => { t.gc = gc; t.ps = ps; t.sprites = new[] { Sprite("tent closed"), Sprite("tent open") }; t.tentSprite = tent.AddComponent<SpriteRenderer>(); t.tentSprite.sprite = t.sprites[0]; });
        var shopGo = Ui("Dave Shop", null, 960, 540);
        var shop = gc.daveShopScript = shopGo.AddComponent<DaveShopScript>();
        shop.gc = gc;
        shop.itemManager = im;
        shop.daveSprites = Sprites("dave", 4);
        shop.common = new[] { "zesty", "bsoda", "clock", "safety", "shield", "fake_quarter", "whistle" };
        shop.uncommon = new[] { "pipe", "fifteen_second_energy" };
        shop.rare = new[] { "chug_jug", "uber" };
        shop.modMenuPrice = 6;
        var dave = Image("Dave", shopGo.transform, "dave 1", 785, 455);
        GameObject ShopItem(string name, float x, string id, bool fixedItem)
        {
            var b = Button(name, shopGo.transform, null, null, x, 800);
            var item = Add<ShopItem>(b.gameObject, it => { it.shop = shop; it.spriteImage = b.GetComponent<Image>(); it.nameID = id; it.mysteryKey = fixedItem; });
            if (fixedItem) item.spriteImage.sprite = id == "mod_menu" ? Sprite("mod menu") : pool.itemIndex.First(i => i.nameID == id).itemSprite;
            // the bought item's picture goes; the mod menu keeps its button (the shop hides it once owned)
            var bought = id == "mod_menu" ? Image("Mod Menu Icon", b.transform, "mod menu", x, 800).gameObject : b.gameObject;
            b.onClick.AddListener(() => shop.GetObject(bought));
            b.onClick.AddListener(item.ClickMoment);
            return b.gameObject;
        }
        for (int i = 0; i < 3; i++) ShopItem("Shop Item " + (i + 1), 700 + 150 * i, "", false);
        shop.mysteryKey = ShopItem("Mystery Key Item", 1150, "mystery_key", true);
        shop.modMenu = ShopItem("Mod Menu Item", 1300, "mod_menu", true);
        Button("Leave", shopGo.transform, shop.Leave, "Leave", 1700, 100);
        shop.options = Ui("Options", shopGo.transform, 1500, 300);
        Button("Buy", shop.options.transform, shop.Buy, "Buy", 1450, 300);
        Button("Deny", shop.options.transform, shop.Deny, "Deny", 1550, 300);
        shop.options.SetActive(false);
        var box = Image("Dave Dialogue", shopGo.transform, "dialogue box", 960, 200).gameObject;
        box.SetActive(false);
        Audio(box);
        shop.typewriter = Add<DaveDialogueManager>(box, t =>
        {
            t.textBox = Text("Dave Text", box.transform, "", 960, 200);
            t.ds = shop; t.dave = dave.gameObject; t.inDaveShop = true; t.imageToChange = dave; t.textSound = Clip("dave blip", 0.05f);
            t.indicator = Image("Continue Indicator", box.transform, "continue arrow", 1400, 150).gameObject;
            t.indicator.SetActive(false);
        });
        shopGo.SetActive(false);

        // the dialogue box: a typed message that opens with the run (the text table's flavour lines), Z pages, X shows all
        var dialogue = Image("Dialogue Box", hud, "dialogue box", 960, 250).gameObject;
        dialogue.SetActive(false);
        Audio(dialogue);
        Add<DialogueManager>(dialogue, d =>
        {
            d.textBox = Text("Dialogue Text", dialogue.transform, "", 960, 250);
            d.backgroundTextBox = Text("Dialogue Shadow", dialogue.transform, "", 963, 247);
            d.textSound = Clip("text blip", 0.05f);
            d.pitchRange = 1;
            d.isInteractable = true;
            d.inputText = Dialogue.GetDialogue("Test", "flavor").Concat(Dialogue.GetDialogue("Test", "interactable")).ToArray();
        });
        dialogue.SetActive(true);
    }
}
