// The secret scene: the player (with the game controller, hotbar and hand its scripts read) in one of two places, the
// abode (normal) or the hardware store (after a failure). Looking at the place's fader starts the harry hand intro;
// walking into the abode's unlock trigger unlocks harry mode; walking into the store's exit shows the browser box.
// Everything stands along +z from the player: the fader off to the right, the trigger straight ahead.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Secret()
    {
        var player = Obj("Player", null, new Vector3(0, 1, 0));
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        var cam = Camera(player.transform, new Vector3(0, 0.5f, 0));
        var ps = player.AddComponent<PlayerScript>();
        ps.cam = cam;

        var hud = Ui("HUD", null, 960, 540);
        var gc = Add<GameControllerScript>(Obj("GameController"), g =>
        {
            g.player = ps;
            g.playerTransform = player.transform;
            g.exits = new Transform[0];
            g.notebookCount = Text("Notebook Count", hud.transform, "", 150, 1040);
            g.pauseMenu = Ui("Pause Menu", hud.transform, 960, 540);
            g.pauseMenu.SetActive(false);
            Text("Paused", g.pauseMenu.transform, "PAUSED", 960, 540);
            g.modMenuButton = Ui("Mod Menu Button", hud.transform, 1800, 1000);
            g.fader = Image("Fader", hud.transform, null, 960, 540);
            g.fader.color = new Color(0, 0, 0, 0);
            g.audioDevice = Audio(g.gameObject);
            g.hudScaler = Add<AutoGUIScaler>(hud, a => { a.scaler = Add<CanvasScaler>(hud); a.autoScale = true; });
        });
        ps.gc = gc;
        ps.itemManager = Hotbar(hud.transform, ps, gc);

        // the hand, hidden until the intro; the fader moves its parent
        var handParent = Ui("Hand Parent", hud.transform, 960, 540);
        var hand = Ui("Hand", handParent.transform, 960, 446);
        hand.SetActive(false);
        ps.doomHand = Add<HandMovement>(hand, h =>
        {
            h.player = ps;
            h.itemManager = ps.itemManager;
            hand.AddComponent<Image>().sprite = Sprite("hand");
            h.HeldItem = Image("Held Item", hand.transform, null, 960, 500);
            h.HeldItem.sprite = ps.itemManager.itemPool.itemIndex[0].itemSprite;
            h.handSprites = new[] { Sprite("hand"), Sprite("hand holding") };
        });

        var abode = Obj("Abode");
        var store = Obj("Hardware Store");
        store.SetActive(false);
        var places = new[] { abode, store };
        ImLazySoImGivingTheSecretSceneAFaderScript Fader(string name, GameObject place)
        {
            var go = Box(name, place.transform, new Vector3(8, 2, 10), new Vector3(2, 3, 0.5f)).gameObject;
            var f = go.AddComponent<ImLazySoImGivingTheSecretSceneAFaderScript>();
            f.player = ps;
            f.places = places;
            f.abodeAudio = Audio(go);
            f.abodeAudio.clip = Clip("abode", 3f);
            return f;
        }
        GameObject Trigger(string name, GameObject place) => Box(name, place.transform, new Vector3(0, 1, 25), new Vector3(8, 4, 2), true).gameObject;
        var abodeFader = Fader("Abode Fader", abode);
        var storeFader = Fader("Store Fader", store);
        abodeFader.bruh = storeFader;
        storeFader.bruh = abodeFader;
        var unlock = Trigger("Unlock Trigger", abode);
        var voice = Audio(unlock);
        voice.clip = Clip("harry unlock", 2f);
        unlock.AddComponent<Script>().audioDevice = voice;
        Trigger("Store Exit", store).AddComponent<YouDoNotBelongHere>().end = storeFader;
    }

    // the hotbar the player's hand reads: nine empty slots (a pool holding only the empty item), names and selector
    static ItemManager Hotbar(Transform hud, PlayerScript player, GameControllerScript gc)
    {
        var m = Ui("Hotbar", hud, 960, 60).AddComponent<ItemManager>();
        Audio(m.gameObject);
        m.player = player;
        m.gameController = gc;
        m.itemPool = new ItemPool { name = "ItemPool", itemIndex = new[] { new Item { itemName = "", nameID = "", itemSprite = Sprite("empty slot") } } };
        m.itemText = new TMP_Text[] { Text("Item Name", hud, "", 960, 140), Text("Item Name Shadow", hud, "", 962, 138) };
        m.itemSlots = new ItemDisplay[9];
        for (int i = 0; i < 9; i++)
        {
            var slot = Ui("Slot " + (i + 1), m.transform, 640 + 80 * i, 60);
            var d = m.itemSlots[i] = slot.AddComponent<ItemDisplay>();
            d.itemImage = slot.AddComponent<Image>();
            d.durabilityBG = Image("Durability BG " + (i + 1), slot.transform, null, 640 + 80 * i, 30);
            d.durabilityBar = Image("Durability Bar " + (i + 1), slot.transform, null, 640 + 80 * i, 30);
            d.durabilitySlider = Slider("Durability " + (i + 1), slot.transform, 0, 1, 640 + 80 * i, 30);
            d.durabilityGradient = new Gradient();
        }
        m.selector = Image("Selector", m.transform, "selector", 640, 60).gameObject;
        return m;
    }
}
