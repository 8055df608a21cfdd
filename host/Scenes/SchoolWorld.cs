// The School scene's world: the objectask NES and its board, the principal's chores (papers, plants, chalkboards,
// lunches and the recycle bin) with the HUD panel, the base pipe, pipe prefab and compass, Mario, 1st Prize, Playtime
// and Crafters, mud puddles, the Taldicator, Skinner, the quarter spawn points, the secret hint, billboards, skybox,
// scrolling background, shake and tag spin. Plain layout values: the corridor runs along z (x -10..10) from the player's
// start (z -20); the NES and a mud puddle stand beside the start, the chores along the corridor walls.
using System.Linq;
using System.Reflection;
using NorroVik.Game;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SchoolParts
{
    public TaskManagingScript chores;
    public PipeScript basePipe;
}

public static partial class Scenes
{
    // an NPC's sprite, turned to the camera every frame
    static SpriteRenderer Billboarded(string sprite, Transform parent)
    {
        var r = Add<SpriteRenderer>(Obj(sprite, parent, new Vector3(0, 1, 0)), x => x.sprite = Sprite(sprite));
        r.gameObject.AddComponent<RealBillboard>();
        return r;
    }

    static partial void AddWorld(SchoolParts s)
    {
        var gc = s.gc;
        var ps = s.player;
        var world = s.world;
        var hud = s.hud;
        var items = ps.itemManager;
        string mode = PlayerPrefs.GetString("CurrentMode");

        // W1: the NES turns on when the player walks up to it; the board is a prefab it instantiates
        var board = Engine.Prefab(Ui("Objectask Board", null, 960, 540));
        var os = board.AddComponent<ObjectaskSystem>();
        Audio(board);
        Audio(board, true);
        Ui("NES Background", board.transform, 960, 540).AddComponent<RawImage>().gameObject.AddComponent<ScrollingBG>().xx = 0.002f;
        var screen = os.entireScreen = Ui("Objectask Screen", board.transform, 960, 540);
        os.screen = Image("Board Screen", screen.transform, "objectask board", 960, 540);
        os.tasks = Enumerable.Range(0, 8).Select(i => Image("Task Done " + (i + 1), screen.transform, "task done",
            960 + 100 * (i < 3 ? i - 1 : i == 3 ? -1 : i == 4 ? 1 : i - 6), 540 + (i < 3 ? 80 : i < 5 ? 0 : -80)).gameObject).ToArray();
        os.cursor = Image("Cursor", screen.transform, "objectask cursor", 960, 540);
        os.help = Text("Help", screen.transform, "Arrows: move   Z: read   Esc: leave", 960, 300).gameObject;
        os.objectask = Image("Objectask Card", screen.transform, null, 960, 540).gameObject;
        os.objectask.SetActive(false);
        screen.SetActive(false);
        os.harryScreen = Image("Harry Screen", board.transform, "harry screen", 960, 540);
        os.harryTargetPos = new Vector3(0, 1080, 0);
        os.whiteFlashMask = Image("White Flash Mask", board.transform, null, 960, 540);
        os.whiteFlashMask.color = Color.black;
        os.whiteFlashTV = Image("White Flash TV", board.transform, "white flash tv", 960, 540);
        os.gigaWhiteFlash = Image("Giga White Flash", board.transform, null, 960, 540);
        os.whiteFlashTV.gameObject.SetActive(false);
        os.gigaWhiteFlash.gameObject.SetActive(false);
        os.fader = Image("Board Fader", board.transform, null, 960, 540);
        os.fader.color = new Color(0, 0, 0, 0);
        os.taskExplanations = Sprites("objectask explanation", 8);
        os.taskAnimation = Sprites("objectask card frame", 4);
        os.openTask = Clip("open task", 0.3f);
        os.unknownTask = Clip("unknown task", 0.5f);
        os.moveCursor = Clip("move cursor", 0.1f);
        os.mainTheme = Clip("objectask theme", 30);
        os.mainThemeIntro = Clip("objectask theme intro", 1.2f);
        os.wilyIntroTheme = Clip("wily intro", 12);
        os.tvTurnOn = Clip("tv turn on", 2);
        os.lightning = Clip("lightning", 1);
        var nes = Box("NES", world, new Vector3(-8, 0, -28), new Vector3(3, 10, 3), true).gameObject;
        var activate = Add<ActivateObjectasks>(nes, a => { a.gc = gc; a.player = ps.transform; a.playerScript = ps; a.objectasks = board; a.openingDistance = 3; });
        OnPlayer(nes, activate.TurnOnNES, null);

        // W2: the chores panel (slides in when a detention hands chores out) and what the chores are done on
        var panel = Ui("Chores", hud, 160, 700);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(300, 220);
        var tm = s.chores = gc.taskScript = panel.AddComponent<TaskManagingScript>();
        tm.gc = gc;
        tm.player = ps.transform;
        tm.benson = gc.npcs.OfType<PrincipalScript>().First();
        tm.bensonTransform = tm.benson.transform;
        tm.taskBar = Slider("Chore Timer", panel.transform, 0, 1, 160, 800);
        tm.background = Image("Chore Timer Background", tm.taskBar.transform, null, 160, 800);
        tm.fill = Image("Chore Timer Fill", tm.taskBar.transform, null, 160, 800);
        tm.taskIDs = new[] { "papers", "lunch", "plants", "chalk" };
        tm.currentTaskArray = new string[0];
        tm.bensonicator = Image("Bensonicator", hud, "bensonicator", 960, 900).gameObject;
        tm.kilosAway = Text("Kilos Away", tm.bensonicator.transform, "", 960, 860);
        tm.bensonicator.SetActive(false);
        tm.taskProgress = Clip("task progress", 0.5f);
        tm.taskComplete = Clip("task complete", 1);
        tm.allTasksComplete = Clip("all tasks complete", 2);
        tm.paperCollect = new[] { Clip("paper collect 1", 0.3f), Clip("paper collect 2", 0.3f) };
        tm.waterSpray = new[] { Clip("water spray 1", 0.5f), Clip("water spray 2", 0.5f) };
        tm.recycle = Clip("recycle", 0.5f);
        tm.chalkboardWipe = Clip("chalkboard wipe", 0.5f);
        tm.itemManager = items;
        tm.wateringCan = Obj("Watering Can Spot", world, new Vector3(6, 0, -4)).transform;
        tm.chalkEraser = Obj("Eraser Spot", world, new Vector3(6, 0, 58)).transform;
        tm.fillNormalColor = new Color(1, 0.8f, 0);
        tm.fillCompleteColor = Color.green;
        tm.bgNormalColor = new Color(0.2f, 0.2f, 0.2f);
        tm.bgCompleteColor = new Color(0, 0.3f, 0);
        tm.bgFlashColor = Color.white;
        gc.papelsText = Text("Papers Label", panel.transform, "Pick up the papers", 160, 760);
        gc.cafeText = Text("Lunch Label", panel.transform, "Recycle the lunches", 160, 730);
        gc.plantsText = Text("Plants Label", panel.transform, "Water the plants", 160, 700);
        gc.chalkText = Text("Chalk Label", panel.transform, "Erase the chalkboards", 160, 670);
        foreach (var label in new[] { gc.papelsText, gc.cafeText, gc.plantsText, gc.chalkText }) label.gameObject.SetActive(false);
        gc.heldLunch = Image("Held Lunch", hud, "held lunch", 960, 200);
        gc.heldLunch.gameObject.SetActive(false);
        tm.paperObjects = new[] { new Vector3(-8, 1, -2), new Vector3(8, 1, 4), new Vector3(-8, 1, 16), new Vector3(8, 1, 42), new Vector3(8, 1, 76) }
            .Select((p, i) => Box("Paper " + (i + 1), world, p, new Vector3(1, 0.2f, 1), true).gameObject.AddComponent<Paper>()).ToArray();
        tm.wateredMaterial = new Material { name = "plant watered" };
        tm.plantObjects = new[] { new Vector3(9, 1, -4), new Vector3(-9, 1, 38) }.Select((p, i) =>
        {
            var plant = Box("Plant " + (i + 1), world, p, new Vector3(1, 2, 1), true).gameObject;
            plant.tag = "Plant";
            return Add<PlantScript>(plant, x => x.sprite = Add<SpriteRenderer>(plant, r => { r.sprite = Sprite("plant"); r.material = new Material { name = "plant dry" }; }));
        }).ToArray();
        tm.chalkObjects = new[] { new Vector3(-9.4f, 3, 60), new Vector3(9.4f, 3, 66), new Vector3(-9.4f, 3, 72) }.Select((p, i) =>
        {
            var chalkboard = Box("Chalkboard " + (i + 1), world, p, new Vector3(0.2f, 3, 4), true).gameObject;
            chalkboard.tag = "Chalkboard";
            Add<MeshRenderer>(chalkboard, r => r.material = new Material { name = "chalkboard written" });
            return Add<ChalkBoardScript>(chalkboard, x => x.erasedMaterial = new Material { name = "chalkboard erased" });
        }).ToArray();
        tm.lunchObjects = new[] { new Vector3(-8, 1, 98), new Vector3(8, 1, 98) }
            .Select((p, i) => Box("Lunch " + (i + 1), world, p, new Vector3(1, 0.5f, 1), true).gameObject.AddComponent<Lunch>()).ToArray();
        Box("Recycle Bin", world, new Vector3(6, 1, 104), new Vector3(1.5f, 2, 1.5f), true).gameObject.AddComponent<RecycleBin>();

        // W3: the base pipe (active ticked in the scene), the pipe prefab the items and Mario put down, the compass
        PipeScript Pipe(GameObject go, bool isBase)
        {
            Audio(go);
            return Add<PipeScript>(go, p =>
            {
                p.isBasePipe = p.active = isBase;
                p.lifeTime = 60;
                p.hitboxRadius = 2;
                p.hitbox = Add<CapsuleCollider>(go, c => { c.isTrigger = true; c.radius = 2; c.height = 10; });
                p.sprite = Billboarded("pipe", go.transform);
                p.popUpSprite = Sprite("popup pipe");
                p.pipeSpawn = Clip("pipe spawn");
                p.pipeDespawn = Clip("pipe despawn");
                p.pipeEnter = Clip("pipe enter");
            });
        }
        s.basePipe = Pipe(Obj("BasePipe", world, new Vector3(-6, 0, 44)), true);
        var pipePrefab = Pipe(Engine.Prefab(Obj("Pipe")), false);
        if (items != null) items.pipe = pipePrefab.gameObject;
        Add<PipeCompassScript>(Image("Pipe Compass", hud, null, 1800, 900).gameObject, c =>
        {
            c.directionSprites = new[] { "ahead", "ahead right", "right", "behind right", "behind", "behind left", "left", "ahead left" }
                .Select(d => Sprite("compass " + d)).ToArray();
        });

        // W3-W5, W11: Mario, 1st Prize, Playtime and Crafters wander from the rooms (Mario starts in a mud puddle)
        var mario = gc.marioScript = Npc<SuperFuckingScript>("Mario", world, new Vector3(4, 0, 20));
        mario.itemManager = items;
        mario.player = ps.transform;
        mario.wanderer = s.wanderer;
        mario.wanderTarget = s.wanderer.transform;
        mario.gc = gc;
        mario.normalSpeed = mario.GetComponent<NavMeshAgent>().speed = 12;
        mario.whistledSpeed = 30;
        Billboarded("mario", mario.transform);
        mario.gameObject.AddComponent<MudEffect>();
        var prize = gc.firstPrizeScript = Npc<FirstPrizeScript>("1st Prize", world, new Vector3(-20, 0, 10));
        prize.gc = gc;
        prize.wanderer = s.wanderer;
        prize.wanderTarget = s.wanderer.transform;
        Billboarded("1st prize", prize.transform);
        var playtime = gc.playtimeScript = Npc<PlaytimeScript>("Playtime", world, new Vector3(-20, 0, 50));
        Audio(playtime.gameObject);
        playtime.gc = gc;
        playtime.wanderer = s.wanderer;
        playtime.wanderTarget = s.wanderer.transform;
        playtime.shot = Clip("playtime shot", 0.5f);
        playtime.killed = Clip("playtime killed", 1);
        Billboarded("playtime", playtime.transform);
        var crafters = gc.craftScript = Npc<CraftersScript>("Crafters", world, new Vector3(20, 0, 90));
        crafters.gc = gc;
        crafters.wanderer = s.wanderer;
        crafters.wanderTarget = s.wanderer.transform;
        crafters.audioDevice = Audio(crafters.gameObject);
        crafters.die = Clip("crafters die", 1.5f);
        // the "die" clip's last frame relays to DieFr through the sprite's UnityIsVeryStupiddd
        var craftersSprite = Billboarded("crafters", crafters.transform).gameObject;
        crafters.anim = craftersSprite.AddComponent<Animator>();
        crafters.anim.AddClip("die", 1.5f, new AnimationEvent(1.5f, "Bruh"));
        craftersSprite.AddComponent<UnityIsVeryStupiddd>().crafters = crafters;
        gc.npcs = gc.npcs.Concat(new NPCBase[] { mario, prize, playtime, crafters }).ToArray();

        // W5: mud beside the start and under Mario; it fades and is gone after its 20 s
        foreach (var at in new[] { new Vector3(6, 0, -25), mario.transform.position })
        {
            var mud = Box("Mud", world, at, new Vector3(4, 1, 4), true).gameObject;
            Add<MudScript>(mud, m => m.mudSprite = Add<SpriteRenderer>(Obj("Mud Sprite", mud.transform), r => r.sprite = Sprite("mud")));
        }
        ps.mudEffect = Add<MudEffect>(ps.gameObject, m => { m.isPlayer = true; m.playerScript = ps; });

        // W6: the secret hint's text, typed over the HUD
        gc.hint = Add<SuperFuckingHint>(Obj("Secret Hint", hud), h => { h.gc = gc; h.text = Text("Hint Text", hud, "", 960, 540); });

        // W7: the Taldicator: the chaser's hearing pops it up; its clip lets it drop at 2 s and hides it at 3 s
        var taldicator = Image("Taldicator", hud, "taldicator", 1800, 300).gameObject;
        var anim = taldicator.AddComponent<Animator>();
        anim.AddClip("NoiseHeard", 3, new AnimationEvent(2, "GoDown"), new AnimationEvent(3, "Disable"));
        gc.baldiScrpt.taldicator = Add<TaldicatorScript>(taldicator, t => t.anim = anim);

        // W8, W11: Skinner, seen (rarely) from the corridor before the far rooms; his appearing plays his line
        var cameo = Obj("Skinner Cameo", world, new Vector3(0, 0, 80));
        var skinner = Obj("Skinner", cameo.transform, new Vector3(-8, 2, 15));
        skinner.SetActive(false);
        var skinnerSprite = skinner.AddComponent<SpriteRenderer>();
        skinnerSprite.sprite = Sprite("skinner");
        skinnerSprite.material = new Material { name = "skinner lit" };
        var sb = skinner.AddComponent<SkinnerBillboard>();
        sb.enabled = false;
        var line = Audio(cameo);
        line.clip = Clip("skinner steamed hams", 2);
        skinner.AddComponent<OnAwakeTrigger>().OnEnableEvent = Event(line.Play);
        var sc = cameo.AddComponent<SkinnerCameo>();
        Serialized(sc, "player", ps);
        Serialized(sc, "spriteRenderer", skinnerSprite);
        Serialized(sc, "skinner", skinner);
        Serialized(sc, "spritesDefault", new Material { name = "sprites default" });
        Serialized(sc, "skinnerBillboard", sb);
        OnPlayer(Box("Skinner Trigger", cameo.transform, Vector3.zero, new Vector3(20, 10, 2), true).gameObject, sc.OnTrigger, sc.Disable);

        // W9: three quarters, each put 4 above one of the quarter spawn points when it starts (the points lie 3 under
        // the floor, so a quarter hangs at eye height)
        s.wanderer.quarterLocation = new[] { new Vector3(-14, -3, 2), new Vector3(26, -3, 16), new Vector3(-26, -3, 44), new Vector3(14, -3, 56) }
            .Select(p => Obj("Quarter Spawn", world, p).transform).ToArray();
        for (int i = 0; items != null && items.itemPrefab != null && i < 3; i++)
        {
            var quarter = Object.Instantiate(items.itemPrefab.gameObject, world);
            quarter.name = "Quarter";
            quarter.GetComponent<PickupScript>().itemNameID = "quarter";
            Add<QuarterSpawnScript>(quarter, q => { q.wanderer = s.wanderer; q.location = s.wanderer.transform; });
        }

        // W10: the harry skybox, the Mr Beast cutscene's shaking sprite, the spinning faculty tag over the north end
        if (mode == "harry") Obj("Harry Skybox", world).AddComponent<HarrySkybox>().skyboxes = Materials("harry sky 1", "harry sky 2", "harry sky 3");
        RenderSettings.skybox = new Material { name = "school sky" };
        if (s.cutscenes != null) Add<SpriteRenderer>(Obj("Beast Cutscene Sprite", s.cutscenes.cutscenes[0].transform, new Vector3(0, 3, 6)), r => r.sprite = Sprite("mr beast")).gameObject.AddComponent<MrBeastShake>();
        var tag = Image("Faculty Tag", world, "faculty tag");
        tag.transform.position = new Vector3(0, 6, 104);
        tag.gameObject.AddComponent<beastTagRotate>().beastTagSprites = new[] { Sprite("faculty tag"), Sprite("faculty tag back") };
        Obj("Player Sprite", ps.transform).AddComponent<PlayerSpriteAnimator>();
    }
}
