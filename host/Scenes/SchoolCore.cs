// The School scene's core: game controller, player (camera, health, hand), the Master HUD (hearts, notebook and exit
// icons, counter, family-friendly swap, GUI scale), pause and mod menus, tutor, cutscene cameras, and the world: rooms
// along a corridor (z) with doors, ten notebooks, four exits, the chaser and the principal. Plain layout values: the
// player (speed 15) starts at z -20, rooms are 20 x 20 on both sides at z 10, 50 and 90 (the last one behind the mystery door).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class SchoolParts
{
    /// <summary>
    /// Set from the player's camera below; the cutscene controller receives its object as the
    /// player camera.
    /// </summary>
    public Camera camera;
    /// <summary>
    /// One selector shared by Taldi and the principal here, and read again by the battle part for
    /// Mr Beast's wandering, so it must be set before that part runs.
    /// </summary>
    public AILocationSelectorScript wanderer;
    public ModMenuManager modMenu;
    /// <summary>
    /// The battle part takes cutscenes[0] and builds the battle arena under it, so the array's
    /// first entry must stay the Beast cutscene.
    /// </summary>
    public CutsceneController cutscenes;
}

public static partial class Scenes
{
    /// <summary>
    /// One blank material per name, in the given order; callers rely on that order, as in the
    /// door's front-then-back pairs.
    /// </summary>
    static Material[] Materials(params string[] names) => names.Select(n => new Material { name = n }).ToArray();

    /// <summary>
    /// Every NPC gets the "NPC" tag, a trigger capsule (radius 1.5, height 4) and a NavMeshAgent
    /// added before the script, so builders can fetch the agent with GetComponent afterwards, as
    /// the Harry builders do.
    /// </summary>
    static T Npc<T>(string name, Transform parent, Vector3 position) where T : Component
    {
        var go = Obj(name, parent, position);
        go.tag = "NPC";
        Add<CapsuleCollider>(go, c => { c.isTrigger = true; c.radius = 1.5f; c.height = 4; });
        go.AddComponent<NavMeshAgent>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Runs first in the School build: the later parts read s.world, s.gc, s.player, s.hud,
    /// s.wanderer, s.cutscenes and gc.npcs, all set here.
    /// </summary>
    static void BuildSchoolCore(SchoolParts s)
    {
        Obj("EventSystem").AddComponent<EventSystem>();
        // A root object kept 200 units below the school.
        Obj("MicroGameArea", null, new Vector3(0, -200, 0));
        var world = s.world = Obj("World").transform;
        var gcGo = Obj("GameController");
        var gc = s.gc = gcGo.AddComponent<GameControllerScript>();
        gc.audioDevice = Audio(gcGo);
        gc.aud_GameOver = Clip("game over", 3f);
        gc.aud_buzzOg = Clip("buzz og");
        gc.beastExplosion = Clip("beast explosion");

        // the player: layer 9 (the mod menu's noclip switches it to 5), camera 1 above the centre
        var playerGo = Obj("Player", null, new Vector3(0, 0, -20));
        playerGo.tag = "Player";
        playerGo.layer = 9;
        Add<CharacterController>(playerGo, c => { c.radius = 1; c.height = 4; });
        Audio(playerGo);
        // One PlayerScript shared by the parts record and the game controller.
        var ps = s.player = gc.player = playerGo.AddComponent<PlayerScript>();
        gc.playerTransform = playerGo.transform;
        ps.gc = gc;
        s.camera = ps.cam = Camera(playerGo.transform, new Vector3(0, 1, 0));

        // the Master HUD (the micro-game screen hides it)
        var hudGo = Ui("Master HUD", null, 960, 540);
        var hud = s.hud = hudGo.transform;
        // A template heart; the health system makes its hearts from it under the "Hearts" holder,
        // starting from the empty heart list given below.
        var heart = Engine.Prefab(Ui("Heart"));
        Add<HeartScript>(heart, h =>
        {
            h.heartBorderRenderer = Image("Heart Border", heart.transform);
            h.heartRenderer = Image("Heart Fill", heart.transform);
            h.shieldHeartRenderer = Image("Heart Shield", heart.transform);
            h.uberRenderer = Image("Heart Uber", heart.transform);
            // The uber overlay starts hidden.
            h.uberRenderer.gameObject.SetActive(false);
            h.hearts = Sprites("heart", 12);
            h.shieldHearts = Sprites("shield heart", 12);
            h.tankHearts = Sprites("tank heart", 9);
            h.borders = Sprites("heart border", 2);
            h.uberHearts = Sprites("uber heart", 4);
        });
        ps.healthSystem = Add<HealthSystem>(playerGo, h =>
        {
            h.player = ps;
            h.heartObject = heart;
            h.heartHandler = Ui("Hearts", hud, 40, 1040);
            h.heartList = new List<HeartScript>();
            h.damage = Clip("damage");
            h.shieldDamage = Clip("shield damage");
            h.subTankFill = Clip("sub tank fill");
            h.subTankComplete = Clip("sub tank complete");
        });
        // Ten colours serve twice: as the notebook icon sprites and as the queue that names the
        // room notebooks further down.
        string[] colors = { "black", "blue", "brown", "cyan", "green", "orange", "pink", "red", "salmon", "yellow" };
        gc.notebookSystem = Add<NotebookSystem>(Ui("Notebook Icons", hud, 40, 980), n =>
        {
            // The icons are laid out under the system's own object.
            n.notebookHandler = n.gameObject;
            n.originalObject = Engine.Prefab(Image("Notebook Icon", null, "notebook icon").gameObject);
            n.notebookSprites = colors.Select(c => Sprite("notebook " + c)).ToArray();
        });
        gc.exitSystem = Add<ExitSystem>(Ui("Exit Icons", hud, 40, 920), e =>
        {
            e.exitHandler = e.gameObject;
            e.originalObject = Engine.Prefab(Image("Exit Icon", null, "exit icon").gameObject);
            // Sprite order south, east, west, north matches the order of gc.exits built further
            // down.
            e.exitSprites = new[] { Sprite("exit south"), Sprite("exit east"), Sprite("exit west"), Sprite("exit north") };
        });
        gc.notebookCount = Text("Notebook Count", hud, "", 300, 980);
        gc.fader = Image("Fader", hud, null, 960, 540);
        // Black at zero alpha, so the fader starts invisible.
        gc.fader.color = new Color(0, 0, 0, 0);
        ps.repelSlider = Slider("Repel Slider", hud, 0, 1, 960, 100);
        ps.repelSlider.gameObject.SetActive(false);
        var handImage = Image("Hand", Ui("Hand Holder", hud, 960, 0).transform, "hand", 960, 0);
        var hand = ps.doomHand = Add<HandMovement>(handImage.gameObject, h =>
        {
            h.player = ps;
            h.HeldItem = Image("Held Item", handImage.transform, null, 960, 40);
            h.handSprites = new[] { Sprite("hand"), Sprite("hand holding") };
        });
        var gun = Image("Funny Gun", hud, "funny gun", 1300, 150).gameObject;
        gun.SetActive(false);
        // Given the hand's Image, not the HandMovement, together with the swap sprite and the
        // hidden gun.
        Add<FamilyFriendlyManager>(Obj("Family Friendly", hud), f => { f.doomHand = handImage; f.ffHand = Sprite("hand family friendly"); f.funnyGun = gun; });
        var scaler = hudGo.AddComponent<CanvasScaler>();
        // Wraps the CanvasScaler added just above on the same HUD object.
        gc.hudScaler = Add<AutoGUIScaler>(hudGo, a => { a.scaler = scaler; a.hand = hand; a.autoScale = true; });

        // the pause menu (its own canvas) with the mod menu behind a button shown once the mod menu is bought
        var pause = gc.pauseMenu = Ui("Pause Menu", null, 960, 540);
        var normal = Ui("Normal Menu", pause.transform, 960, 540);
        var sure = Ui("Are You Sure", pause.transform, 960, 540);
        // The confirmation panel opens only through CheckRestart on the Restart button; its two
        // buttons pick checkpoint or full restart.
        sure.SetActive(false);
        var pm = Add<PauseMenuScript>(pause, p =>
        {
            p.gc = gc;
            p.Tips = new[] { "Notebooks open the micro-games.", "Doors make noise. Taldi hears it.", "Every exit counts once all notebooks are in." };
            p.TipText = Text("Tip Text", normal.transform, "", 960, 200);
            p.ModeText = Text("Mode Text", normal.transform, "", 960, 950);
            p.PercentText = Text("Percent Text", normal.transform, "", 1500, 500);
            p.PercentSlider = Slider("Percent Slider", normal.transform, 0, 100, 1500, 450);
            p.RightSide = (RectTransform)Ui("Right Side", normal.transform, 1500, 540).transform;
            p.Ropes = (RectTransform)Ui("Ropes", normal.transform, 400, 900).transform;
            p.CharacterAnimator = Add<Animator>(Image("Pause Character", p.Ropes, "pause character", 400, 600).gameObject);
            p.AnimationNames = new[] { "Idle", "Dance", "Wave" };
            p.NormalMenu = normal;
            p.AreYouSure = sure;
        });
        Button("Resume", normal.transform, pm.Unpause, "Resume", 960, 640);
        Button("Restart", normal.transform, pm.CheckRestart, "Restart", 960, 570);
        Button("Quit", normal.transform, pm.Quit, "Quit", 960, 500);
        Button("Restart Checkpoint", sure.transform, pm.RestartCheckpoint, "Checkpoint", 860, 540);
        Button("Restart Run", sure.transform, pm.Restart, "Restart", 1060, 540);
        var mods = Ui("Mod Panel", pause.transform, 300, 540);
        mods.SetActive(false);
        var mm = s.modMenu = Add<ModMenuManager>(mods, m =>
        {
            m.gc = gc;
            m.ps = ps;
            // Starts with no item names.
            m.itemNames = new string[0];
            m.giveItemInput = Field("Item Input", mods.transform, 100, 1000);
            m.nameTell = Text("Item Name Text", mods.transform, "", 300, 1000);
            m.keyNames = Text("Item Keys Text", mods.transform, "", 500, 1000);
            m.maxHealthInput = Field("Max Health Input", mods.transform, 100, 900);
            m.healthInput = Field("Health Input", mods.transform, 100, 850);
            m.shieldInput = Field("Shield Input", mods.transform, 100, 800);
            m.notebookInput = Field("Notebook Input", mods.transform, 100, 750);
            m.lmao = Sprite("harry lmao");
        });
        // The mods panel is passed in so ToggleMenu can show or hide it.
        gc.modMenuButton = Button("Mods", normal.transform, () => mm.ToggleMenu(mods), "Mods", 960, 430).gameObject;
        var handlers = new (string, UnityEngine.Events.UnityAction)[]
        {
            ("Give Item", mm.GiveItem), ("Item Name", mm.UpdateId), ("Item Keys", mm.ActivateKey), ("Set Max Health", mm.UpdateMaxHealth),
            ("Set Health", mm.SetHealth), ("Set Shield", mm.SetShield), ("Set Notebooks", mm.SetNotebooks), ("Spoop Mode", mm.SpoopMode),
            ("No Clip", mm.ToggleNoClip), ("Infinite Stamina", mm.ToggleInfStam), ("Debug Mode", mm.ToggleDebug),
            ("Micro-games", mm.ToggleMicrogames), ("Harry Skip", mm.UnityIsStupid), ("Harry Quick Skip", mm.UnityIsStupid2), ("Lmao", mm.Lmao),
        };
        // the last button (Lmao) shows only when the save has unlocked it (ModMenuManager.Start)
        for (int i = 0; i < handlers.Length; i++)
        {
            // Each pass overwrites lmaoButton, so after the loop it holds the last button made;
            // Lmao must therefore stay last in the array, or another button gets hidden. Buttons
            // step down 50 pixels from y 950, the fifteenth landing at 250, above the speed slider
            // at 150.
            mm.lmaoButton = Button(handlers[i].Item1, mods.transform, handlers[i].Item2, handlers[i].Item1, 300, 950 - 50 * i).gameObject;
        }
        mm.lmaoButton.SetActive(false);
        // the speed slider: 0 double, 1 half, 2 normal
        var speed = Slider("Speed Slider", mods.transform, 0, 2, 300, 150);
        // Set before the listener is added, so ChangeSpeed is not called for the starting value.
        speed.value = 2;
        speed.onValueChanged.AddListener(mm.ChangeSpeed);
        // Hidden only after every menu part is wired.
        pause.SetActive(false);

        // the world: wander points, rooms with doors and notebooks, exits, the tutor
        var selector = s.wanderer = Obj("AI Location Selector", world).AddComponent<AILocationSelectorScript>();
        // Six corridor points from z -10 to 90, 20 apart.
        selector.hallwayLocation = new[] { -10, 10, 30, 50, 70, 90 }.Select(z => Obj("Hall Point", world, new Vector3(0, 0, z)).transform).ToArray();
        var roomPoints = new List<Transform>();
        var notebooks = new Queue<string>(colors);
        var tip = Text("Locked Tip", hud, "", 960, 300).gameObject;
        tip.SetActive(false);
        // One locked-door tip object shared by every door.
        tip.GetComponent<TMPro.TMP_Text>().text = "This door is locked. Maybe a key opens it.";
        for (int i = 0; i < 6; i++)
        {
            // Even rooms sit east (x +20), odd rooms west (x -20); each pair shares a z: i 0,1 at
            // z 10, i 2,3 at z 50, i 4,5 at z 90.
            int side = i % 2 == 0 ? 1 : -1;
            var room = Obj("Room " + (i + 1), world, new Vector3(20 * side, 0, 10 + 40 * (i / 2))).transform;
            roomPoints.Add(room);
            // The outer wall sits away from the corridor at 10 * side.
            Box("Wall", room, new Vector3(10 * side, 0, 0), new Vector3(1, 10, 20));
            Box("Wall", room, new Vector3(0, 0, 10), new Vector3(20, 10, 1));
            Box("Wall", room, new Vector3(0, 0, -10), new Vector3(20, 10, 1));
            // The corridor-facing wall comes in two 7-long pieces centred at z ±6.5, spanning
            // 3..10 and -10..-3, which leaves a 6-wide gap for the 6-wide door.
            Box("Wall", room, new Vector3(-10 * side, 0, 6.5f), new Vector3(1, 10, 7));
            Box("Wall", room, new Vector3(-10 * side, 0, -6.5f), new Vector3(1, 10, 7));
            // the door: its trigger (clicks, NPC touch) is deeper than the barrier, so the view ray meets it first
            var door = Box("Door " + (i + 1), room, new Vector3(-10 * side, 0, 0), new Vector3(3, 10, 6), true).gameObject;
            door.tag = "Door";
            Audio(door);
            Add<Door>(door, d =>
            {
                // A second, solid BoxCollider on the door object, thinner than the 3-deep trigger.
                d.barrier = Add<BoxCollider>(door, b => b.size = new Vector3(1, 10, 6));
                // Only the sixth room (west, z 90) has the mystery door.
                d.isMysteryDoor = i == 5;
                d.frontWall = Obj("Door Front", door.transform).AddComponent<MeshRenderer>();
                d.backWall = Obj("Door Back", door.transform).AddComponent<MeshRenderer>();
                d.open = Materials("door open front", "door open back");
                d.closed = Materials("door closed front", "door closed back");
                d.mysteryDoorLocked = Materials("mystery door");
                d.aud_DoorOpen = Clip("door open");
                d.aud_DoorClose = Clip("door close");
                d.aud_DoorLock = Clip("door lock");
                d.aud_DoorUnlock = Clip("door unlock");
                d.aud_DoorTryLocked = Clip("door locked");
                d.doorSpray = Clip("door spray");
                d.tip = tip;
            });
            // Only the third room (east, z 50) gets this trigger, placed 3 units past its door on
            // the corridor side: room x 20, local -13, world x 7, with the door at x 10.
            if (i == 2)
            {
                var more = Box("Need More", room, new Vector3(-13 * side, 0, 0), new Vector3(3, 10, 6), true).gameObject;
                Add<NeedMoreScript>(more, n => { n.gc = gc; n.audioDevice = Audio(more); n.baldiDoor = Clip("need more notebooks", 2); });
            }
            // Rooms 1 to 5 take two notebooks each, 5 × 2 = 10, which empties the ten-colour queue
            // exactly; room 6 takes none.
            for (int k = 0; k < (i < 5 ? 2 : 0); k++)
            {
                string color = notebooks.Dequeue();
                // The pair sits at local z +4 and -4.
                Add<NotebookScript>(Box("Notebook " + color, room, new Vector3(0, 0, k == 0 ? 4 : -4), new Vector3(2, 2, 2), true).gameObject, n => n.color = color);
            }
        }
        // Wander targets are the six hall points followed by the six room centres (12 in all); the
        // quarter targets are the rooms alone.
        selector.newLocation = selector.hallwayLocation.Concat(roomPoints).ToArray();
        selector.quarterLocation = roomPoints.ToArray();
        gc.fallbackNotebook = Obj("Fallback Notebook", world).AddComponent<NotebookScript>();
        // Kept inactive from the start.
        gc.fallbackNotebook.gameObject.SetActive(false);
        // Four trigger boxes named south, east, west and north; the same array is shared with the
        // mod menu below.
        gc.exits = new[] { ("south", new Vector3(0, 0, -35)), ("east", new Vector3(45, 0, 30)), ("west", new Vector3(-45, 0, 30)), ("north", new Vector3(0, 0, 110)) }
            .Select(e => Box(e.Item1, world, e.Item2, new Vector3(6, 10, 6), true).transform).ToArray();
        mm.exits = gc.exits;
        var tutor = Box("Tutor", world, new Vector3(0, 0, -10), new Vector3(12, 10, 4), true).gameObject;
        // The tutor trigger spans the corridor at z -10, between the player's start at -20 and the
        // first rooms.
        Add<StartTutorAnimation>(tutor, t =>
        {
            t.baldiTutor = Obj("Tutor Taldi", tutor.transform, new Vector3(4, 0, 0)).AddComponent<Animator>();
            t.audioDevice = Audio(tutor);
            t.baldiWaveAudio = Clip("tutor hello", 2);
        });

        // the chaser (out in spoop mode) and the principal
        var baldi = gc.baldiScrpt = Npc<BaldiScript>("Taldi", world, new Vector3(0, 0, 90));
        baldi.gc = gc;
        baldi.wanderer = selector;
        baldi.wanderTarget = selector.transform;
        baldi.gameObject.SetActive(false);
        var principal = Npc<PrincipalScript>("Principal", world, new Vector3(0, 0, 50));
        principal.gc = gc;
        principal.wanderer = selector;
        principal.wanderTarget = selector.transform;
        // The list starts with these two; the battle part appends Mr Beast, and the training part
        // searches it by type.
        gc.npcs = new NPCBase[] { baldi, principal };

        // the cutscene cameras (Mr Beast's pre-fight): the cutscene camera takes over as the main camera
        var hudCam = Obj("HUD Camera").AddComponent<Camera>();
        // Tagged MainCamera like the player's camera, but inactive until a cutscene switches
        // cameras.
        var cutCam = Obj("Cutscene Camera", world, new Vector3(0, 5, 0));
        cutCam.tag = "MainCamera";
        cutCam.AddComponent<Camera>();
        cutCam.SetActive(false);
        var cutscene = Obj("Beast Cutscene", world);
        // Inactive until started; the battle part adds its hide-Mr-Beast trigger and the arena
        // under it.
        cutscene.SetActive(false);
        // The controller gets the player camera, the HUD camera as its main camera, the cutscene
        // camera, and the one cutscene.
        s.cutscenes = Add<CutsceneController>(Obj("Cutscene Controller"), c => { c.playerCam = s.camera.gameObject; c.mainCam = hudCam.gameObject; c.cutsceneCam = cutCam; c.cutscenes = new[] { cutscene }; });
    }
}
