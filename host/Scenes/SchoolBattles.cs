// The School scene's battle part: Mr Beast (roaming, the stay-in-the-circle challenge, his pre-fight), the battle arena
// inside his cutscene (the cutscene object holds it, so starting the cutscene opens the battle), in harry mode Harry
// with his boss bar, bow, arrows and projectiles, in training mode the training room. Plain layout values: Mr Beast
// starts on the corridor at z 70, his challenge spots are on it at z 0..60; the arena is a screen-space canvas (pixels
// of 1920x1080) far above the school; the training pads stand in a column west of the school (x -60, z -20..12,
// reached along the start's row past the tent) with the lever beyond them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorroVik.Game;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SchoolParts
{
    public MrBeastScript mrBeast;
    public DeltaruneBattleController battle;
    public ChaserHarryScript harry;
    public TrainingController training;
}

public static partial class Scenes
{
    static partial void AddBattles(SchoolParts s)
    {
        string mode = PlayerPrefs.GetString("CurrentMode");
        var gc = s.gc;
        var ps = s.player;
        var im = ps.itemManager;
        var world = s.world;

        // Mr Beast: voice source first, his own music second (BeastPreFight stops it); the theft theme is the item
        // manager's (collecting the credit card plays it)
        var beast = s.mrBeast = Npc<MrBeastScript>("MrBeast", world, new Vector3(0, 0, 70));
        Audio(beast.gameObject);
        Audio(beast.gameObject, true).clip = Clip("mr beast music", 30);
        Obj("Mr Beast Sprite", beast.transform).AddComponent<SpriteRenderer>().sprite = Sprite("mr beast");
        beast.theftTheme = im.theftSource;
        beast.challengeCooldown = 60; // plain value: his first challenge waits a minute into the run
        beast.foundPlayer = Clip("beast found you");
        beast.lastToLeaveFuckingDies = Clip("beast last to leave");
        beast.lastToLeaveFuckingDiesFF = Clip("beast last to leave ff");
        beast.completedChallenge = Clip("beast completed");
        beast.completedChallengeFF = Clip("beast completed ff");
        beast.failedChallenge = Clip("beast failed");
        beast.leaveEarly = Clip("beast leave early");
        beast.leaveEarlyFF = Clip("beast leave early ff");
        beast.beastTag = Clip("beast tag");
        beast.wait = Clip("beast wait");
        var circle = Engine.Prefab(Obj("Challenge Circle"));
        Add<CapsuleCollider>(circle, c => { c.isTrigger = true; c.radius = 5; c.height = 10; });
        Add<ChallengeCircle>(circle, c => { c.render = circle.AddComponent<SpriteRenderer>(); c.render.sprite = Sprite("circle"); c.newColor = new Color(1, 1, 1, 0.3f); });
        beast.challengeCircle = circle;
        beast.challengeLocations = new[] { 0, 20, 40, 60 }.Select(z => Obj("Challenge Spot", world, new Vector3(0, 0, z)).transform).ToArray();
        beast.normalSpeed = 10;
        beast.chaseSpeed = 18;
        beast.challengeTextObj = Text("Challenge Text", s.hud, "", 960, 800).gameObject;
        // reward pools: item names of the item pool (plain choice)
        beast.commonItems = new[] { "zesty", "quarter", "tape" };
        beast.uncommonItems = new[] { "bsoda", "clock", "boots" };
        beast.rareItems = new[] { "uber", "shield", "speed_coil" };
        beast.epicItems = new[] { "chug_jug", "faculty_tag", "beastRepel" };
        beast.itemManager = im;
        beast.ps = ps;
        beast.player = ps.transform;
        beast.wanderer = s.wanderer;
        beast.wanderTarget = s.wanderer.transform;
        beast.gc = gc;
        beast.cc = s.cutscenes;
        gc.npcs = gc.npcs.Append(beast).ToArray();
        // the cutscene puts the roaming Mr Beast away (the arena has its own) and holds the arena
        var cutscene = s.cutscenes.cutscenes[0];
        Add<OnAwakeTrigger>(cutscene, t => { t.OnEnableEvent = new UnityEvent(); t.OnEnableEvent.AddListener(() => beast.gameObject.SetActive(false)); });
        BuildArena(s, cutscene.transform);

        if (mode == "harry")
        {
            BuildHarry(s);
        }
        if (mode == "training")
        {
            BuildTraining(s);
        }
    }

    static void BuildArena(SchoolParts s, Transform cutscene)
    {
        var arena = Ui("Battle Arena", cutscene, 960, 540);
        var b = s.battle = arena.AddComponent<DeltaruneBattleController>();
        Transform a = arena.transform;
        b.deltaAudioDevice = Audio(arena);
        b.selectSound = Clip("select");
        b.menuNavSound = Clip("menu move");
        b.damageSound = Clip("hurt");
        b.beastDamageSound = Clip("beast hit");
        b.tpGrazeSound = Clip("graze");
        b.cantSelectSound = Clip("cant select");
        b.shootSound = Clip("slash");
        b.normalItemManager = s.player.itemManager;
        b.player = s.player;
        // inspector values the code needs to play turn 1 (its defaults false/0 would block X and divide by zero)
        b.canBack = true;
        b.maxTp = 100;
        b.defense = 1;

        DeltaruneDialogueManager Writer(string name, DeltaruneDialogueManager.DeltaDialogueType type, float x, float y)
        {
            var go = Ui(name, a, x, y);
            go.SetActive(false);
            Audio(go);
            return Add<DeltaruneDialogueManager>(go, d =>
            {
                d.textBox = Text(name + " Text", go.transform, "", x, y);
                d.dialogueType = type;
                d.battle = b;
                d.textSound = Clip("text blip", 0.05f);
                d.pitchRange = 1; // used as the pitch (0 would be silent)
            });
        }
        b.typewriter = Writer("Battle Text", DeltaruneDialogueManager.DeltaDialogueType.Bottom, 960, 250);
        b.speechBubble = Writer("Beast Bubble", DeltaruneDialogueManager.DeltaDialogueType.Bubble, 1300, 800);

        b.TpBar = Slider("TP Bar", a, 0, 1, 100, 600);
        b.TpText = Text("TP Text", a, "", 100, 700);
        b.pHealthBar = Slider("HP Bar", a, 0, 1, 960, 130);
        b.pShieldBar = Slider("Shield Bar", a, 0, 1, 960, 110);
        b.pHealthText = Text("HP Text", a, "", 900, 150);
        b.pMaxHealthText = Text("Max HP Text", a, "", 1020, 150);
        b.pHUD = Image("Portrait", a, "portrait", 700, 140);
        b.playerHUDSprites = new[] { Sprite("portrait"), Sprite("portrait talking") };
        string[] names = { "FIGHT", "ACT", "ITEM", "SPARE", "DEFEND" };
        b.buttons = names.Select((n, i) => Image(n, a, n + " normal", 300 + 330 * i, 60)).ToArray();
        b.normalChoices = names.Select(n => Sprite(n + " normal")).ToArray();
        b.selectedChoices = names.Select(n => Sprite(n + " selected")).ToArray();
        b.extraBorders = new[] { Image("Border Left", a, "border", 20, 540), Image("Border Right", a, "border", 1900, 540) };
        b.playerColor = new Color(0, 1, 1, 1);
        b.pAnimator = Add<Animator>(Obj("Party", a));

        // the enemy: Mr Beast's numbers as his Check text gives them; health 500 (plain)
        var enemyGo = Image("Mr Beast Battle Sprite", a, "mr beast battle", 1300, 650).gameObject;
        var enemy = b.enemy = Add<Enemy>(enemyGo, e => { e.name = "Mr. Beast"; e.ID = "MrBeast"; e.attack = 20; e.defense = 20; e.health = e.maxHealth = 500; e.maxMercy = 100; });
        b.eHealthBar = Slider("Enemy HP Bar", a, 0, 1, 1300, 900);
        b.eMercyBar = Slider("Enemy Mercy Bar", a, 0, 1, 1500, 900);
        b.eHealthNumber = Text("Enemy HP Number", a, "", 1300, 930);
        b.eMercyNumber = Text("Enemy Mercy Number", a, "", 1500, 930);

        GameObject Menu(string name)
        {
            var go = Ui(name, a, 960, 250);
            go.SetActive(false);
            return go;
        }
        b.enemySelection = Menu("Enemy Selection");
        b.enemyName = Text("Enemy Name", b.enemySelection.transform, "", 300, 300);
        b.actSelection = Menu("Act Selection");
        string[] acts = { "Check", "Discuss", "Memories", "Beastables" };
        for (int i = 0; i < 4; i++) Text(acts[i] + " Option", b.actSelection.transform, "* " + acts[i], 300 + 496 * (i % 2), 300 - 67.5f * (i / 2));
        b.actDescriptionText = Text("Act Description", b.actSelection.transform, "", 1600, 300);
        b.actDescriptions = new[] { "Look at him", "Talk about YouTube", "Old times", "16% TP" };
        b.itemSelection = Menu("Item Selection");
        b.itemDescriptionText = Text("Item Description", b.itemSelection.transform, "", 1600, 300);
        b.itemSelectionParent = new[] { Ui("Item Page 1", b.itemSelection.transform), Ui("Item Page 2", b.itemSelection.transform) };
        b.itemSelectionParent[1].SetActive(false);
        b.itemTextBase = Text("Item Name", b.itemSelection.transform, "", 300, 300);
        b.itemTextBase.gameObject.SetActive(false);
        b.menuHeart = Add<MenuHeart>(Image("Menu Heart", a, "heart", 270, 300).gameObject, h => { h.battle = b; h.optionWidth = 496; h.optionHeight = 67.5f; });
        b.menuHeart.gameObject.SetActive(false);
        b.slashMenu = Menu("Slash Menu");
        b.attackBar = Image("Attack Bar", b.slashMenu.transform, "attack bar", 960, 250).gameObject;

        // the bag: one of each battle item, in the order of the "Items" texts; the inventory holds its own copies, as
        // two serialized lists do (ConvertItemsToDelta is empty, so this list is what ITEM offers)
        (string, float, float, string)[] items =
        {
            ("Zesty Bar", 60, 0, "Heals 60 HP"), ("Lock", 0, 0, "Blocks attacks"), ("Mario Whistle", 0, 0, "Call for help"),
            ("BSODA", 0, 35, "35 shield"), ("Tape", 0, 0, "Play a tape"), ("Alarm Clock", 0, 0, "Rings in 3 turns"),
            ("WD-NoSquee", 0, 20, "20 shield"), ("Shuriken", 0, 0, "Sharp"),
        };
        List<DeltaItem> Bag() => items.Select(i => new DeltaItem { name = i.Item1, hpHeal = i.Item2, shieldHeal = i.Item3, description = i.Item4 }).ToList();
        b.itemDatabase = Bag();
        b.inventory = Bag();

        // the bullet box with the soul (and its grazer) inside, walled in; the enemy's one attack fires a beast head
        // every 0.75 s from the right side for 5 s (plain values)
        var box = b.attackParent = Ui("Bullet Box", a, 960, 450);
        foreach (var (x, y, w, h) in new[] { (0, 160, 340, 20), (0, -160, 340, 20), (160, 0, 20, 340), (-160, 0, 20, 340) })
            Box("Bullet Box Wall", box.transform, new Vector3(x, y, 0), new Vector3(w, h, 100));
        var soul = Image("Soul", box.transform, "soul", 960, 450).gameObject;
        var soulCc = Add<CharacterController>(soul, c => { c.radius = 8; c.height = 16; });
        b.soulScript = Add<BeastSoulScript>(soul, x => { x.cc = soulCc; x.deltaruneBattle = b; });
        var grazer = Image("Grazer", soul.transform, "graze 1", 960, 450).gameObject;
        Add<SphereCollider>(grazer, c => { c.isTrigger = true; c.radius = 40; });
        Add<GrazerScript>(grazer, g => { g.currentSprite = grazer.GetComponent<Image>(); g.stages = Sprites("graze", 5); g.deltaruneBattle = b; });
        soul.SetActive(false);
        var head = Engine.Prefab(Image("Beast Head", null, "beast head").gameObject);
        head.tag = "DeltaProjectile";
        Add<SphereCollider>(head, c => { c.isTrigger = true; c.radius = 12; });
        Add<Rigidbody>(head, r => r.useGravity = false);
        Add<BeastHeadProjScript>(head, p => { p.damage = 10; p.speed = 150; });
        var attack = Engine.Prefab(Obj("Ten Second Test"));
        enemy.attacks = new DeltaAttack[] { Add<TenSecondTest>(attack, t => { t.attackDuration = 5; t.startingPos = Vector3.zero; t.beastProj = head; t.spawner = Obj("Spawner", attack.transform, new Vector3(150, 0, 0)).transform; }) };
    }

    static void BuildHarry(SchoolParts s)
    {
        var gc = s.gc;
        var ps = s.player;
        var hud = s.hud;
        // the music: two loops kept in step (the fight's main theme and its drums)
        LoopPlayer Loop(string name)
        {
            var go = Obj(name);
            var src = Audio(go, true);
            src.clip = Clip(name, 60);
            src.loop = true;
            return Add<LoopPlayer>(go, l => { l.source = src; l.loopLength = 480 * 60; });
        }
        gc.loopPlayerMain = Loop("Harry Theme");
        gc.loopPlayerDrums = Loop("Harry Drums");

        // the arrow: flies at the player; a trigger reaching from height 4 down to the player's head
        var arrow = Engine.Prefab(Obj("Arrow"));
        Add<SphereCollider>(arrow, c => { c.isTrigger = true; c.radius = 2.5f; });
        Add<Rigidbody>(arrow, r => r.useGravity = false);
        Audio(arrow);
        Add<ArrowScript>(arrow, x => x.arrowSounds = new[] { Clip("arrow hit 1"), Clip("arrow hit 2") });

        // Harry: bow source first; hidden until the fight (the game controller shows him); health 32 (plain)
        var harry = s.harry = gc.chaserHarry = Npc<ChaserHarryScript>("Harry", s.world, new Vector3(0, 0, 100));
        Audio(harry.gameObject).clip = Clip("bow");
        harry.audioSource = Audio(harry.gameObject);
        harry.ps = ps;
        harry.player = ps.transform;
        harry.agent = harry.GetComponent<NavMeshAgent>();
        harry.gc = gc;
        harry.harrySprites = new[] { Sprite("harry"), Sprite("harry hurt") };
        harry.spriteRend = Add<SpriteRenderer>(Obj("Harry Sprite", harry.transform), r => r.sprite = harry.harrySprites[0]);
        harry.gg = Clip("gg", 2);
        harry.chaseSpeed = 12;
        harry.maxHealth = 32;
        harry.arrowProjectile = arrow;
        harry.gameObject.SetActive(false);

        // the boss bar: slides in from the right; one segment a health point
        var bar = Ui("Boss Health Bar", hud, 1850, 600);
        harry.healthBar = Add<MMXHealthScript>(bar, m =>
        {
            m.gc = gc;
            m.chaserHarry = harry;
            m.offset = 300;
            m.segment = Engine.Prefab(Image("Health Segment", null, "segment").gameObject);
            m.segmentParent = Ui("Segments", bar.transform, 1850, 600);
            m.damage = Clip("boss hurt");
            m.heal = Clip("boss heal");
            m.healOg = Clip("boss heal og");
        });

        // the projectiles: 15 on the corridor (points 5 apart), picked up by walking in, thrown with the left button
        var proj = Engine.Prefab(Obj("Harry Projectile"));
        proj.tag = "HarryProjectile";
        Add<SphereCollider>(proj, c => { c.isTrigger = true; c.radius = 2.5f; });
        var look = Obj("Projectile Sprite", proj.transform);
        Add<HarryProjectileScript>(proj, p =>
        {
            p.rb = Add<Rigidbody>(proj, r => r.useGravity = false);
            p.audioDevice = Audio(proj);
            p.spriteRenderer = look.AddComponent<SpriteRenderer>();
            p.billboard = look.AddComponent<RealBillboard>();
            p.projectileSound = Enumerable.Range(1, 12).Select(i => Clip("projectile " + i)).ToArray();
            p.projectileSprite = Sprites("projectile", 12);
        });
        var held = Image("Held Projectile", hud, "held projectile", 960, 200).gameObject;
        held.SetActive(false);
        var spots = Obj("Projectile Spots", s.world).AddComponent<AILocationSelectorScript>();
        spots.hallwayLocation = Enumerable.Range(0, 29).Select(i => Obj("Projectile Spot", s.world, new Vector3(0, 0, -30 + 5 * i)).transform).ToArray();
        Add<ProjectileSpawnerScript>(Obj("Projectile Spawner", s.world), p =>
        {
            p.gc = gc;
            p.ps = ps;
            p.ch = harry;
            p.projui = held;
            p.locationSelector = spots;
            p.harryProjPrefab = proj;
            p.projectilesSpawned = new List<HarryProjectileScript>();
        });
    }

    static void BuildTraining(SchoolParts s)
    {
        // the NPCs to practise against, each shown by its pad: 0 Taldi, 1 Mario, 2 the principal (keeps the chores),
        // 3 Crafters, 4 1st Prize, 5 Playtime, 6 Mr Beast, 9 and 10 Harry's two phases (the lever); plain order.
        // Slots 7 and 8 stay empty and have no pad (the scene has no other NPC kinds).
        var npcs = new NPCBase[11];
        NPCBase Of<T>() where T : NPCBase => s.gc.npcs.OfType<T>().FirstOrDefault();
        npcs[0] = Of<BaldiScript>();
        npcs[1] = Of<SuperFuckingScript>();
        npcs[2] = Of<PrincipalScript>();
        npcs[3] = Of<CraftersScript>();
        npcs[4] = Of<FirstPrizeScript>();
        npcs[5] = Of<PlaytimeScript>();
        npcs[6] = s.mrBeast;
        for (int i = 9; i < 11; i++)
        {
            var harry = Npc<ChaserHarryScript>(i == 9 ? "Training Harry" : "Training Harry Phase 2", s.world, new Vector3(0, 0, 60));
            harry.gc = s.gc;
            harry.ps = s.player;
            harry.player = s.player.transform;
            harry.agent = harry.GetComponent<NavMeshAgent>();
            npcs[i] = harry;
        }
        foreach (var npc in npcs.Where(n => n != null)) npc.gameObject.SetActive(false);

        var room = Obj("Training Room", s.world);
        var t = s.training = Add<TrainingController>(room, c =>
        {
            Audio(room, true);
            c.player = s.player;
            c.npcs = npcs;
            c.trainingMusic = Enumerable.Range(0, 11).Select(i => Clip("training music " + i, 60)).ToArray();
            c.leverWall = Obj("Lever Wall", room.transform, new Vector3(-64, 0, 16)).AddComponent<MeshRenderer>();
            c.materials = Materials("lever wall", "lever wall harry", "lever wall harry 2");
            c.harryStuff = Obj("Harry Lever", room.transform, new Vector3(-60, 0, 16));
        });
        t.harryStuff.SetActive(false);
        // the lever: walking into it pulls it (a trigger with an event, as the scene wires it)
        var lever = Box("Lever", t.harryStuff.transform, Vector3.zero, new Vector3(3, 10, 3), true).gameObject;
        OnPlayer(lever, t.ToggleHarry, null);
        for (int i = 0; i < 9; i++)
        {
            if (npcs[i] == null) continue;
            Add<TrainingSpawnerScript>(Box("Training Pad " + i, room.transform, new Vector3(-60, 0, -20 + 4 * i), new Vector3(3, 10, 3), true).gameObject, p => { p.targetNpc = i; p.trainingController = t; });
        }
    }
}
