// The School scene's micro-game part: the learning screen (WarioWareScreen) as a prefab the game controller opens on
// each notebook, every micro-game as a prefab, the story and endless lists and the horse. Games spawn at
// "MicroGameArea" (the core's object): their 3D parts sit 5 units in front of it, where the screen's virtual camera
// looks; their UI parts are screen-space (pixels of a 1920x1080 screen) whatever the area's place.
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class SchoolParts
{
    public WarioWareScreen learningScreen;
    public Dictionary<string, MicroGameBase> microGames = new Dictionary<string, MicroGameBase>();
}

public static partial class Scenes
{
    static partial void AddMicroGames(SchoolParts s)
    {
        var area = GameObject.Find("MicroGameArea").transform.position;
        Add<CinemachineBrain>(s.camera.gameObject);

        // Each game: a prefab at the area with the base's two AudioSources (sfx, then music), its theme, instruction,
        // icon and length in beats (the code's default 8); UI parts under a "Canvas" child kept at screen origin.
        GameObject ui = null;
        T Game<T>(string name, string instruction, MicroGameBase.MicrogameTypes type) where T : MicroGameBase
        {
            var root = Engine.Prefab(Obj(name, null, area));
            Audio(root); Audio(root, true);
            ui = Obj("Canvas", root.transform);
            ui.transform.position = Vector3.zero;
            var g = root.AddComponent<T>();
            g.instruction = instruction; g.microgameType = type; g.timeLeft = 8; g.theme = Clip(name + " Theme", 3.4f);
            s.microGames[name] = g;
            return g;
        }
        GameObject Thing(string name, Transform parent, Vector3 local, float size = 1f)
        {
            var go = Obj(name, parent, local);
            go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            go.AddComponent<BoxCollider>().size = new Vector3(size, size, 0.2f);
            return go;
        }
        RectTransform Sized(Component c, float w, float h) { var r = (RectTransform)c.transform; r.sizeDelta = new Vector2(w, h); return r; }

        // G2 Math: a question, a typed answer, a tick or cross.
        var math = Game<MathMicroGame>("Math", "Solve!", MicroGameBase.MicrogameTypes.Numbers);
        math.questionText = new TMP_Text[] { Text("Question", ui.transform, "", 960, 700), Text("Question 2", ui.transform, "", 960, 600), Text("Question 3", ui.transform, "", 960, 500) };
        math.playerAnswer = Field("Answer", ui.transform, 960, 400);
        math.result = Image("Mark", ui.transform, null, 1200, 400);
        math.resultSprites = new[] { Sprite("Tick"), Sprite("Cross") };

        // G3 Locker: a sticky note with the code, a keypad of 3D buttons in front of the camera, a display.
        var locker = Game<LockerGame>("Locker", "Open it!", MicroGameBase.MicrogameTypes.Mouse);
        locker.keyPadPress = Clip("Keypad Beep", 0.1f); locker.incorrect = Clip("Keypad Wrong", 0.5f); locker.lockerOpen = Clip("Locker Open", 0.8f);
        locker.lockerSprite = Image("Locker", ui.transform, "Locker Closed", 960, 540);
        locker.openLocker = Sprite("Locker Open");
        locker.code = Text("Sticky Note", ui.transform, "", 400, 800);
        locker.digitalDisplay = Ui("Digital Display", ui.transform, 1400, 800);
        locker.display = Text("Display", locker.digitalDisplay.transform, "", 1400, 800);
        locker.keyPad = Obj("Keypad", locker.transform, new Vector3(2, 0, 5));
        for (int i = 0; i <= 10; i++)
        {
            // 1-9 in rows from the top, 0 and OK on the bottom row
            int slot = i == 0 ? 10 : i == 10 ? 11 : i - 1;
            var key = Thing(i == 10 ? "OK" : "Key " + i, locker.keyPad.transform, new Vector3(slot % 3 * 0.7f - 0.7f, 1.05f - slot / 3 * 0.7f, 0), 0.6f);
            var sprites = new[] { Sprite(key.name + " Up"), Sprite(key.name + " Down") };
            if (i == 10) Add<NumberPadOkay>(key, b => { b.microGame = locker; b.buttonSprites = sprites; });
            else Add<NumberPadButton>(key, b => { b.microGame = locker; b.buttonSprites = sprites; b.returningNumber = i; });
        }

        // G4 Balloons: the template is its own prefab (active), cloned under the game.
        var balloons = Game<BalloonGame>("Balloons", "Pop them!", MicroGameBase.MicrogameTypes.Mouse);
        var balloon = Engine.Prefab(Obj("Balloon"));
        balloon.AddComponent<BoxCollider>();
        Add<Balloon>(balloon, b => { b.spriteRend = balloon.AddComponent<SpriteRenderer>(); b.popSound = Clip("Pop", 0.3f); b.leadSound = Clip("Clonk", 0.3f); });
        balloons.balloonTemplate = balloon;
        balloons.balloonCount = 5;
        balloons.balloonSprites = new[] { Sprite("Red Balloon"), Sprite("Blue Balloon"), Sprite("Green Balloon"), Sprite("Yellow Balloon"), Sprite("Pink Balloon"), Sprite("Lead Balloon") };

        // G5 Bottle flip: the background slides from x 730 (minPos) once flipped.
        var bottle = Game<BottleFlipGame>("Bottle Flip", "Flip it!", MicroGameBase.MicrogameTypes.Spacebar);
        bottle.backgroundTransform = Image("Table Background", ui.transform, "Table", 730, 540).transform;
        bottle.bottleAnimator = Add<Animator>(Image("Bottle", ui.transform, "Bottle", 960, 400).gameObject);
        bottle.timeSlider = Slider("Timing", ui.transform, 0, 2, 1700, 540);
        bottle.timeSlider.value = 1;

        // G6 Brombus: eight of them, some hidden ("Guy"), count the rest with up and down.
        var brombus = Game<BrombusGame>("Brombus", "Count them!", MicroGameBase.MicrogameTypes.ArrowsUD);
        brombus.brombi = new Animator[8];
        for (int i = 0; i < 8; i++) brombus.brombi[i] = Add<Animator>(Image("Brombus " + (i + 1), ui.transform, "Brombus", 300 + i * 190, 600).gameObject);
        brombus.brombusActive = 8;
        brombus.numberText = Text("Count", ui.transform, "0", 960, 300);
        brombus.suckMyNuts = Ui("Brombus Flood", ui.transform, 960, 540);

        // G7 Caseoh: no play of its own.
        var caseoh = Game<CaseohGame>("Caseoh", "Dodge!", MicroGameBase.MicrogameTypes.Arrows);
        caseoh.caseoh = (RectTransform)Image("Caseoh", ui.transform, "Caseoh", 960, 540).transform;
        caseoh.caseohSpeed = 300;

        // G8 Dino: the dino's hitbox is a 2D trigger; the ground (its clip slides it left) carries two cacti and the
        // wall shown when impossible. Cacti reach the dino (x 200) about 1.2 s and 2.4 s in.
        var dino = Game<DinoMicrogame>("Dino", "Jump!", MicroGameBase.MicrogameTypes.Spacebar);
        var track = Ui("Track", ui.transform, 0, 300);
        dino.dino = (RectTransform)Image("Dino", track.transform, "Dino", 200, 355).transform;
        dino.dino.anchoredPosition = new Vector2(200, 55);
        dino.dinoAnimator = Add<Animator>(dino.dino.gameObject);
        Add<DinoTriggerBecauseIAmSoFuckingLazyAndEverythingIMakeIsFuckingGarbageUghhhPleaseKillMeAlready>(dino.dino.gameObject, t => t.dion = dino);
        Add<BoxCollider2D>(dino.dino.gameObject, c => { c.isTrigger = true; c.size = new Vector2(40, 40); });
        dino.Ground = Ui("Ground", track.transform, 0, 300).transform;
        dino.GroundANimator = Add<Animator>(dino.Ground.gameObject);
        Add<DinoGroundClip>(dino.Ground.gameObject, g => { g.ground = dino.GroundANimator; g.speed = 300; });
        for (int i = 1; i <= 2; i++) Add<BoxCollider2D>(Image("Cactus " + i, dino.Ground, "Cactus", 200 + 360 * i, 355).gameObject, c => c.size = new Vector2(20, 40));
        dino.wallOfCactus = Image("Cactus Wall", dino.Ground, "Cactus Wall", 450, 555).gameObject;
        Add<BoxCollider2D>(dino.wallOfCactus, c => c.size = new Vector2(60, 600));
        dino.wallOfCactus.SetActive(false);
        dino.jumpheight = 55;

        // G9 Flowey: the soul (a small CharacterController) in a 3x3 walled box 5 units ahead; two bullets aimed at it,
        // from the right and from below.
        var flowey = Game<FloweyGame>("Flowey", "Dodge!", MicroGameBase.MicrogameTypes.Arrows);
        var box = Obj("Bullet Box", flowey.transform, new Vector3(0, 0, 5));
        var impossibleBox = Obj("Small Box", flowey.transform, new Vector3(0, 0, 5));
        impossibleBox.SetActive(false);
        flowey.boxes = new[] { box, impossibleBox };
        for (int i = 0; i < 4; i++)
        {
            var wall = Obj("Box Wall " + (i + 1), flowey.transform, new Vector3(i < 2 ? (i == 0 ? -1.6f : 1.6f) : 0, i < 2 ? 0 : (i == 2 ? -1.6f : 1.6f), 5));
            wall.AddComponent<BoxCollider>().size = i < 2 ? new Vector3(0.2f, 3.4f, 1) : new Vector3(3.4f, 0.2f, 1);
        }
        var soul = Obj("Soul", flowey.transform, new Vector3(0, 0, 5));
        soul.AddComponent<SpriteRenderer>().sprite = Sprite("Soul");
        flowey.soul = Add<SoulScript>(soul, x => { x.cc = soul.AddComponent<CharacterController>(); x.floweyGame = flowey; x.animator = soul.AddComponent<Animator>(); });
        flowey.soul.cc.radius = 0.2f; flowey.soul.cc.height = 0.4f;
        flowey.bullets = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var bullet = Obj("Bullet " + (i + 1), box.transform, i == 0 ? new Vector3(3, 0, 0) : new Vector3(0, -3, 0));
            bullet.tag = "MicroGameObject";
            bullet.AddComponent<SpriteRenderer>().sprite = Sprite("Pellet");
            Add<SphereCollider>(bullet, c => { c.isTrigger = true; c.radius = 0.15f; });
            Add<MGBulletScript>(bullet, b => { b.soul = soul.transform; b.microgame = flowey; });
            flowey.bullets[i] = bullet;
        }
        flowey.floweyImage = Image("Flowey", ui.transform, "Flowey", 960, 900);
        flowey.floweySprites = new[] { Sprite("Flowey"), Sprite("Flowey Wink"), Sprite("Flowey Evil") };
        flowey.healthBar = Slider("Health Bar", ui.transform, 0, 20, 900, 150);
        flowey.healthText = Text("Health", ui.transform, "20 / 20", 1100, 150);
        flowey.damaged = Clip("Hurt", 0.4f);

        // G10 Windows XP: five key fields, mash any key.
        var xp = Game<MicroGame_WinXP>("Windows XP", "Type the key!", MicroGameBase.MicrogameTypes.Keyboard);
        var fields = Ui("Key Fields", ui.transform, 960, 540);
        for (int i = 0; i < 5; i++) Text("Key Field " + (i + 1), fields.transform, "", 600 + 180 * i, 540);
        var winBox = Image("Error Box", ui.transform, null, 960, 540);
        winBox.gameObject.SetActive(false);
        Serialized(xp, "textArray", fields.transform);
        Serialized(xp, "typey", new List<AudioClip> { Clip("Key Click 1", 0.1f), Clip("Key Click 2", 0.1f) });
        Serialized(xp, "mashText", Text("Mash Text", ui.transform, "MASH THE KEYBOARD!", 960, 800).gameObject);
        Serialized(xp, "errorBox", winBox);
        Serialized(xp, "errorBoxes", new GenericDictionary<string, Sprite> { ["Win"] = Sprite("Windows Activated"), ["Error"] = Sprite("Windows Error") });
        Serialized(xp, "errorSounds", new GenericDictionary<string, AudioClip> { ["Win"] = Clip("XP Startup", 2f), ["Error"] = Clip("XP Error", 1f) });

        // G11 Quarter: a quarter on the floor 5 units ahead; the item slot shows what was picked.
        var quarter = Game<QuarterGame>("Quarter", "Grab it!", MicroGameBase.MicrogameTypes.Mouse);
        Obj("Hallway Floor", quarter.transform, new Vector3(0, -2, 6)).AddComponent<SpriteRenderer>().sprite = Sprite("Floor");
        Add<QuarterObject>(Thing("Quarter Coin", quarter.transform, new Vector3(1, -1, 5), 0.5f), q =>
        {
            q.microGame = quarter; q.quarter = Sprite("Quarter");
            q.itemSlot = Image("Item Slot", ui.transform, "Empty Slot", 1700, 100);
            q.itemText = Text("Item Name", ui.transform, "", 1700, 180);
            q.itemSprites = new[] { Sprite("Rock"), Sprite("Bottle Cap"), Sprite("Button") };
            q.itemNames = new[] { "Rock", "Bottle Cap", "Button" };
        });

        // G12 Sniper: the scope follows the mouse; the medic's button shoots (the prefab's click on him).
        var sniper = Game<SniperMicrogame>("Sniper", "Shoot the medic!", MicroGameBase.MicrogameTypes.Mouse);
        sniper.medic = Image("Medic", ui.transform, "Medic", 1200, 500);
        sniper.medicMove = Add<Animator>(sniper.medic.gameObject);
        Add<Button>(sniper.medic.gameObject).onClick.AddListener(sniper.KillMedic);
        sniper.MedicFuckingDead = Sprite("Medic Dead");
        sniper.MedicDie = Clip("Medic Scream", 1f);
        sniper.Bucket = Image("Bucket", ui.transform, "Bucket", 1200, 520).gameObject;
        sniper.Bucket.SetActive(false);
        sniper.Scope = Image("Scope", ui.transform, "Scope", 960, 540).transform;

        // G13 Tame the horse (the 1 in 99 stand-in for the impossible game): right-click wheat onto the horse 3-5 times.
        var horse = Game<TameHorseGame>("Tame the Horse", "Feed it!", MicroGameBase.MicrogameTypes.Mouse);
        Image("Fence", ui.transform, "Fence", 960, 150);
        horse.horseArea = Sized(Image("Horse", ui.transform, "Horse", 960, 500), 400, 300);
        horse.tamedHearts = Image("Hearts", ui.transform, "Hearts", 960, 750).gameObject;
        horse.tamedHearts.SetActive(false);
        horse.wheat = Image("Wheat", ui.transform, "Wheat", 960, 200).gameObject;
        horse.minFeedingTries = 3; horse.maxFeedingTries = 5;
        horse.horseFed = Clip("Horse Neigh", 1f);
        Serialized(horse, "feed", new List<AudioClip> { Clip("Munch 1", 0.3f), Clip("Munch 2", 0.3f) });

        // G14 Test game: the soul falls onto its target below.
        var test = Game<TestMicroGame>("Test", "Touch it!", MicroGameBase.MicrogameTypes.Arrows);
        var testSoul = Obj("Test Soul", test.transform, new Vector3(0, 1, 5));
        Add<SphereCollider>(testSoul, c => { c.isTrigger = true; c.radius = 0.25f; });
        test.soul = testSoul.AddComponent<Rigidbody>();
        Add<SampleSoulScript>(testSoul, x => x.microGame = test);
        Obj("Test Target", test.transform, new Vector3(0, -1, 5)).AddComponent<BoxCollider>().size = new Vector3(2, 0.5f, 1);

        // G15 Card swipe: the card game's own class is empty, so its root is a plain MicroGameBase; the card follows the
        // held pointer along the reader (x 90-510) between MinX 100 and MaxX 500, where the reader's light is.
        var card = Game<MicroGameBase>("Card Swipe", "Swipe!", MicroGameBase.MicrogameTypes.Mouse);
        card.gameObject.AddComponent<SwipeCardGame>();
        var reader = Sized(Image("Card Reader", ui.transform, "Card Reader", 300, 500), 420, 200);
        Image("Reader Light", reader, "Reader Light", 500, 560);
        var cardImage = Image("Card", ui.transform, "Card", 100, 500);
        Add<Card>(cardImage.gameObject, c =>
        {
            c.game = card; c.MinX = 100; c.MaxX = 500; c.CardThingaMabob = reader;
            c.FunkyDunkyTxt = Text("Reader Text", ui.transform, "SWIPE CARD", 300, 650);
            c.FailedSlowText = "TOO SLOW"; c.FailedFastText = "TOO FAST"; c.ImpossibleText = "CARD DECLINED"; c.AcceptedText = "ACCEPTED";
            c.aud = Audio(cardImage.gameObject); c.CardAcceptedSfx = Clip("Card Accepted", 0.5f); c.CardDeclinedSfx = Clip("Card Declined", 0.5f);
        });

        // No play of their own: the horse placeholder and the pickaxe game (an empty class on a plain base).
        Game<ThisIsStupid>("Horse Placeholder", "Horse?", MicroGameBase.MicrogameTypes.Mouse);
        Game<MicroGameBase>("Pickaxe", "Mine!", MicroGameBase.MicrogameTypes.Mouse).gameObject.AddComponent<PickaxeGame>();

        // The screen: a screen-space prefab with its voice, marks, icons, Taldi's feed and the camera on the area.
        var root = Engine.Prefab(Ui("Learning Screen", null, 960, 540));
        Audio(root);
        var screen = root.AddComponent<WarioWareScreen>();
        var whole = Sized(Image("Entire Screen", root.transform, "ThinkPad Frame", 960, 540), 1920, 1080);
        screen.entireScreen = whole;
        screen.result = new RawImage[3];
        for (int i = 0; i < 3; i++) screen.result[i] = Ui("Result " + (i + 1), whole, 760 + 200 * i, 150).AddComponent<RawImage>();
        screen.correct = new Texture { name = "Correct" };
        screen.incorrect = new Texture { name = "Incorrect" };
        screen.taldiFeed = Image("Taldi Feed", whole, "Taldi Feed", 1700, 850);
        screen.baldiFeed = Add<Animator>(screen.taldiFeed.gameObject);
        screen.taldiAud = Audio(Obj("Taldi Voice", root.transform));
        screen.tal_praises = new[] { Clip("Taldi Great Job", 1.5f), Clip("Taldi Wow", 1.2f), Clip("Taldi Amazing", 1.4f) };
        screen.microgamesText = Text("Games Count", whole, "0", 200, 950);
        screen.microgamesText.gameObject.SetActive(false);
        screen.gameInstruction = Text("Instruction", root.transform, "", 960, 540);
        screen.gameInstruction.gameObject.SetActive(false);
        var icons = Ui("Icons", root.transform, 960, 380);
        string[] iconNames = { "Mouse", "Arrows", "Keyboard", "Spacebar", "Up Down", "Numbers" };
        screen.iconObjects = new GameObject[6];
        for (int i = 0; i < 6; i++) screen.iconObjects[i] = Image(iconNames[i] + " Icon", icons.transform, iconNames[i] + " Icon", 960, 380).gameObject;
        icons.SetActive(false);
        screen.pauseIndicator = Text("Paused", root.transform, "PAUSED", 960, 540).gameObject;
        screen.pauseIndicator.SetActive(false);
        var cam = Obj("MicroGame Camera", root.transform);
        cam.transform.position = area; cam.transform.rotation = Quaternion.identity;
        screen.microGameCam = Add<CinemachineVirtualCamera>(cam, v => v.Priority = 11);
        screen.intro = Clip("ThinkPad Intro", 1.7f); screen.transition = Clip("Transition", 1.3f);
        screen.win = Clip("Win Jingle", 1.5f); screen.lose = Clip("Lose Jingle", 1.5f); screen.speedUp = Clip("Speed Up", 3f);
        screen.complete = Clip("Complete", 2f); screen.tick = Clip("Tick", 0.2f); screen.timesUp = Clip("Times Up", 0.5f);
        screen.death = Clip("Game Over Jingle", 4f); screen.pauseSound = Clip("Pause", 0.3f);
        screen.scaleAmount = 1.05f;
        screen.lives = 3;
        screen.microGames = new List<MicroGameBase>();
        // Story: four games, three played a notebook (the code leaves the last entry), the third impossible once two
        // notebooks are held. Endless: every game.
        screen.gamesToScramble = new List<MicroGameBase> { math, locker, balloons, quarter };
        screen.allMicroGames = new List<MicroGameBase> { math, locker, balloons, bottle, brombus, caseoh, dino, flowey, xp, quarter, sniper, test, card,
            s.microGames["Horse Placeholder"], s.microGames["Pickaxe"] };
        screen.horse = horse;
        s.learningScreen = screen;
        s.gc.learningScreen = screen;
    }
}

/// <summary>The dino game's ground clip (animation the Animator stand-in does not play): the ground and its cacti
/// slide left at `speed` pixels a second times the ground Animator's speed, which DIE sets to 0.</summary>
public class DinoGroundClip : MonoBehaviour
{
    public Animator ground;
    public float speed;

    void Update() => transform.localPosition += Vector3.left * speed * ground.speed * Time.deltaTime;
}
