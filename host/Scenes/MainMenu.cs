// The main menu: character and background, banner, mode buttons (ModeSelectScript starts School in the button's mode),
// the panels Options, Player Color, Statistics, Credits and GameJolt, the notice with the version check, and the
// secret button. Panels start closed; their buttons open them as the scene's UI events do.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenu()
    {
        // Everything below is built in one call, so every object exists before any UI event can
        // fire.
        Camera();
        Obj("EventSystem").AddComponent<EventSystem>();
        // The music starts with the scene and loops. The same source is later handed to the
        // Credits panel, and the Credits link pauses it.
        var music = Audio(Obj("Menu Music"), true);
        music.clip = Clip("menu music", 120f);
        music.loop = true;
        music.Play();
        // This source is shared: the GameJolt panel plays its click sound through it.
        var sounds = Audio(Obj("Menu Sounds"));

        var canvas = Ui("Main Menu Canvas", null, 960, 540);
        var c = canvas.transform;
        // The CanvasScaler is added to the same canvas and handed to AutoGUIScaler, which gets
        // autoScale switched on.
        Add<AutoGUIScaler>(canvas, a => { a.scaler = Add<CanvasScaler>(canvas); a.autoScale = true; });

        // dressing: a random character and background, the rare logo, the scrolling banner
        var background = Image("Background", c, null, 960, 540);
        // the characters start hidden: TF2CharacterScript turns on the one it picks
        var characters = new List<GameObject>();
        // This makes "Character 1" to "Character 4", each with the sprite of the same number.
        for (int i = 1; i <= 4; i++) characters.Add(Image("Character " + i, c, "character " + i, 1400, 500).gameObject);
        var harry = Image("Harry", c, "harry", 1400, 500).gameObject;
        foreach (var character in characters) character.SetActive(false);
        harry.SetActive(false);
        var logo = Image("Logo", c, "logo", 400, 950);
        // The character script receives all five hidden characters, the background Image, the logo
        // Image, and the rare logo sprite it can swap in.
        Add<TF2CharacterScript>(Obj("Characters", c), t =>
        {
            t.characters = characters;
            t.harry = harry;
            t.Backgrounds = Sprites("menu background", 3);
            t.BackgroundImg = background;
            t.LogoImg = logo;
            t.LogoRare = Sprite("logo rare");
        });
        // 540 - 198.6667 = 341.3333, and the banner and its text are placed at that same point.
        var banner = Ui("Banner", c, 960, 540 - 198.6667f);
        Text("Banner Text", banner.transform, "Now with more notebooks!", 960, 540 - 198.6667f);
        banner.AddComponent<MainMenuSFMScript>();

        // the PC buttons (the platform panel shows them at start; the mobile ones stay hidden)
        var pc = Ui("PC Buttons", c);
        pc.SetActive(false);
        var mobile = Ui("Mobile Buttons", c);
        mobile.SetActive(false);
        Text("Mobile Hint", mobile.transform, "Tap to play");
        Add<PlatformSpecificMenu>(Obj("Platform Menu", c), p => { p.pC = pc; p.mobile = mobile; });

        // Column 0 is the button name and label, and column 1 is the mode key. Row 1 gives a
        // button named "Endless" that calls StartMode("endless") and uses the icon "icon endless".
        string[,] modes = { { "Play", "story" }, { "Endless", "endless" }, { "Harry", "harry" }, { "Training", "training" }, { "Legacy Endless", "legacyEndless" } };
        var modeSelect = pc.AddComponent<ModeSelectScript>();
        // Buttons step 70 down from 700, so Play sits at 700 and Legacy Endless at 420.
        for (int i = 0; i < modes.GetLength(0); i++)
        {
            // A C# for loop shares one i across all iterations. A lambda reading modes[i, 1] would
            // see i = 5 after the loop and go out of range, so each button captures its own copy.
            string mode = modes[i, 1];
            var b = Button(modes[i, 0], pc.transform, () => modeSelect.StartMode(mode), modes[i, 0].ToUpper(), 300, 700 - 70 * i);
            var icon = Image(modes[i, 0] + " Icon", b.transform, "icon " + mode, 200, 700 - 70 * i);
            // TF2-style colours (plain values): grey-tan at rest, white under the pointer
            Add<TF2ButtonScript>(b.gameObject, t =>
            {
                t.icon = icon;
                // Label is the first child's TMP_Text (the extension in SaveSelect), so
                // TF2ButtonScript recolours the same text the button shows.
                t.text = b.Label();
                t.iconColorUnselected = new Color(0.6f, 0.6f, 0.6f);
                t.iconColorSelected = Color.white;
                t.textColorUnselected = new Color(0.92f, 0.89f, 0.81f);
                t.textColorSelected = Color.white;
            });
        }

        // These start null and are assigned further down. The lambdas in open capture the
        // variables themselves, so a click reads the panel that was assigned later.
        GameObject options = null, color = null, stats = null, credits = null, gameJolt = null;
        string[] links = { "Options", "Player Color", "Statistics", "Credits", "GameJolt" };
        // Entry i of open belongs to links[i], so the two arrays must stay in the same order. Only
        // the Credits entry also pauses the music.
        UnityAction[] open =
        {
            () => options.SetActive(true), () => color.SetActive(true), () => stats.SetActive(true),
            () => { music.Pause(); credits.SetActive(true); }, () => gameJolt.SetActive(true),
        };
        // The links step 50 down from 300: Options at 300 and GameJolt at 100.
        for (int i = 0; i < links.Length; i++) Underlined(Button(links[i], pc.transform, open[i], links[i], 300, 300 - 50 * i));
        var secret = Button("Secret", pc.transform, null, "?", 1880, 40);
        // The button is made with no action, then SecretScript is added to the button's own object
        // and its LoadScene becomes the click listener.
        secret.onClick.AddListener(secret.gameObject.AddComponent<SecretScript>().LoadScene);
        // the menu's legacy input field (what it is for is not in the code)
        Ui("Input Field", pc.transform, 960, 60).AddComponent<NoKeyboardScript>();

        options = Wired("Options Panel", c, OptionsPanel, false);
        color = Wired("Color Panel", c, p => Add<PlayerColorMenu>(p, m =>
        {
            m.colorImage = Ui("Color Preview", p.transform, 1200, 540).AddComponent<RawImage>();
            m.red = Slider("Red", p.transform, 0, 1, 800, 640);
            m.green = Slider("Green", p.transform, 0, 1, 800, 540);
            m.blue = Slider("Blue", p.transform, 0, 1, 800, 440);
            // Each slider passes its channel number to UpdateColor: red 0, green 1, blue 2.
            m.red.onValueChanged.AddListener(_ => m.UpdateColor(0));
            m.green.onValueChanged.AddListener(_ => m.UpdateColor(1));
            m.blue.onValueChanged.AddListener(_ => m.UpdateColor(2));
            Button("Save Color", p.transform, m.Save, "Save", 900, 300);
            Button("Color Back", p.transform, () => p.SetActive(false), "Back", 1100, 300);
        }), false);
        stats = Wired("Stats Panel", c, StatsPanel, false);
        // The panel builder gets the music source so CreditsScript can hold it as mainMenuAudio.
        credits = Wired("Credits Panel", c, p => CreditsPanel(p, music), false);
        gameJolt = Wired("GameJolt Panel", c, p => Add<GameJoltMenu>(p, g =>
        {
            g.NameTxt = Text("GameJolt Name", p.transform, "Sample Text", 960, 800);
            g.LoggedInTxt = Text("Login Status", p.transform, "Logged Out", 960, 740);
            g.ProfilePic = Image("Profile Picture", p.transform, "blank pfp", 760, 780);
            // BlankPfp is copied from the Image's starting sprite, "blank pfp", before anything
            // else can replace it.
            g.BlankPfp = g.ProfilePic.sprite;
            g.NameField = Field("Username Field", p.transform, 960, 620);
            g.TokenField = Field("Token Field", p.transform, 960, 560);
            // The Log In button gets no action here; it is handed to GameJoltMenu with its label.
            g.LogInButton = Button("Log In", p.transform, null, "LOG IN", 960, 480);
            g.LogInButtonText = g.LogInButton.Label();
            g.Aud = sounds;
            g.TF2ButtonClick = Clip("button click", 0.2f);
            Button("GameJolt Back", p.transform, () => p.SetActive(false), "Back", 960, 400);
        }), false);

        // the notice: the version line (checked against the version server) and a one-time alert with the invite
        Add<NoticeScreen>(Obj("Notice Screen", c), n =>
        {
            n.versionText = Text("Version", c, Application.version, 1800, 20);
            // The alert is a child of the canvas, not of the Notice Screen object. The OK button
            // only hides the alert.
            n.alert = Ui("Notice", c, 960, 540);
            Text("Notice Text", n.alert.transform, "Join the community!", 960, 600);
            Button("Discord", n.alert.transform, n.ImLazySoImPuttingTheDiscordButtonLogicHereToo, "Discord", 900, 480);
            Button("Close Notice", n.alert.transform, () => n.alert.SetActive(false), "OK", 1020, 480);
        });
    }

    // a menu link whose label underlines under the pointer (the scene's EventTrigger calls TextUnderliner)
    static void Underlined(Button b)
    {
        var u = b.gameObject.AddComponent<TextUnderliner>();
        u.text = b.Label();
        var hover = b.gameObject.AddComponent<EventTrigger>();
        // The two triggers are added in this order, so index 0 is PointerEnter and index 1 is
        // PointerExit, the order the listeners below use.
        hover.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
        hover.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerExit });
        // EventTrigger handles pointer enter and exit itself, so the host's hover command, which
        // calls IPointerEnterHandler components, reaches these listeners.
        hover.triggers[0].callback.AddListener(_ => u.Underline());
        hover.triggers[1].callback.AddListener(_ => u.Ununderline());
    }

    static void OptionsPanel(GameObject p)
    {
        var t = p.transform;
        var o = p.AddComponent<OptionsManager>();
        // plain ranges: volumes 0..1, FOV 60..120 whole degrees, sensitivity 0.1..10
        o.soundSlider = Slider("Sound Volume", t, 0, 1, 700, 800);
        o.musicSlider = Slider("Music Volume", t, 0, 1, 700, 740);
        o.fovSlider = Slider("FOV", t, 60, 120, 700, 680);
        o.fovSlider.wholeNumbers = true;
        o.fovText = Text("FOV Text", t, "FOV", 500, 680);
        o.slider = Slider("Sensitivity", t, 0.1f, 10, 700, 620);
        o.rumble = Toggle("Rumble", t, 1200, 800);
        o.analog = Toggle("Analog Movement", t, 1200, 740);
        o.ffToggle = Toggle("Family Friendly", t, 1200, 680);
        o.windowed = Toggle("Windowed", t, 1200, 620);
        o.resText = Text("Resolution", t, "", 960, 540);
        o.hudScaleDropdown = Ui("HUD Scale", t, 960, 480).AddComponent<TMP_Dropdown>();
        // the HUD scale: Auto follows the screen size, the others fix the HUD's scale factor (GameControllerScript)
        o.hudScaleDropdown.options.AddRange(new[] { new TMP_Dropdown.OptionData("Auto"), new TMP_Dropdown.OptionData("1x"), new TMP_Dropdown.OptionData("2x"), new TMP_Dropdown.OptionData("3x") });
        // The caption starts as "Auto", which matches option 0.
        o.hudScaleDropdown.captionText = Text("HUD Scale Label", o.hudScaleDropdown.transform, "Auto", 960, 480);
        o.applyButton = Button("Apply", t, o.OnSettingsApply, "Apply", 900, 300);
        o.applyButtonImage = o.applyButton.GetComponent<Image>();
        // The cast requires the button's label to be a TextMeshProUGUI.
        o.applyButtonText = (TextMeshProUGUI)o.applyButton.Label();
        // the scene keeps Apply greyed until something changes
        o.applyButton.interactable = false;
        // The chained assignment gives both the image and the text the same grey, 150 of 255 in
        // each channel.
        o.applyButtonImage.color = o.applyButtonText.color = new Color32(150, 150, 150, 255);
        // Every control marks the settings as changed. UnityEvents call listeners in the order
        // they were added, so the FOV slider runs OnSettingsChange before OnFOVChange.
        foreach (var s in new[] { o.soundSlider, o.musicSlider, o.fovSlider, o.slider }) s.onValueChanged.AddListener(_ => o.OnSettingsChange());
        o.fovSlider.onValueChanged.AddListener(_ => o.OnFOVChange());
        foreach (var g in new[] { o.rumble, o.analog, o.ffToggle, o.windowed }) g.onValueChanged.AddListener(_ => o.OnSettingsChange());
        // OnHUDSizeChange receives the index: 0 Auto, 1 "1x", 2 "2x", 3 "3x".
        o.hudScaleDropdown.onValueChanged.AddListener(o.OnHUDSizeChange);
        o.hudScaleDropdown.onValueChanged.AddListener(_ => o.OnSettingsChange());
        // The arrows step the resolution by one in either direction, then mark the settings as
        // changed.
        Button("Resolution <", t, () => { o.OnResolutionChange(-1); o.OnSettingsChange(); }, "<", 800, 540);
        Button("Resolution >", t, () => { o.OnResolutionChange(1); o.OnSettingsChange(); }, ">", 1120, 540);
        // The Old Sounds toggle belongs to PersonalizationScript, and unlike the other toggles it
        // is not wired to OnSettingsChange.
        Add<PersonalizationScript>(p, s => s.oldSounds = Toggle("Old Sounds", t, 1200, 560));
        Button("Options Back", t, () => p.SetActive(false), "Back", 1100, 300);
    }

    static void StatsPanel(GameObject p)
    {
        // the rows in the order of MenuStatisticsManager.text
        string[] rows = { "Play Time", "Highest Microgame", "Total Notebooks", "Total Exits", "Total Attempts", "Health Lost",
            "BSODAs Shot", "Pipes Used", "Time With Speed Coil", "Taldi Escapes", "Taxes Done", "Taxes Evaded",
            "Mr Beast Videos", "Times Exploded", "Tasks Done", "Detentions", "Times Fired", "Sniper Shots", "Harrys Killed",
            "Zesty Calories", "Feast Calories", "Highest Notebooks" };
        var m = p.AddComponent<MenuStatisticsManager>();
        m.text = new TMP_Text[rows.Length];
        // Rows step 40 down from 1000, so the 22nd row (i = 21) sits at 160.
        for (int i = 0; i < rows.Length; i++)
        {
            var row = Ui(rows[i] + " Row", p.transform, 960, 1000 - 40 * i);
            Text(rows[i] + " Label", row.transform, rows[i] + ":", 800, 1000 - 40 * i);
            // The value text takes the bare row name, and the label takes "… Label", so
            // Named("Play Time") finds the number, which starts at "0".
            m.text[i] = Text(rows[i], row.transform, "0", 1100, 1000 - 40 * i);
        }
        Button("Stats Back", p.transform, () => p.SetActive(false), "Back", 1500, 100);
    }

    static void CreditsPanel(GameObject p, AudioSource music)
    {
        var t = p.transform;
        var s = p.AddComponent<CreditsScript>();
        s.mainMenuAudio = music;
        // The two background images cover the left and right halves, centred at 480 and 1440.
        s.backgrounds = new[] { Image("Credits Background 1", t, null, 480, 540), Image("Credits Background 2", t, null, 1440, 540) };
        s.objects = new GameObject[4];
        string[] pages = { "Main Dev Page", "Dev Page", "Playtest Page", "Extra Page" };
        // All four pages start hidden, stored in the order main dev, dev, playtest, extra.
        for (int i = 0; i < 4; i++) { s.objects[i] = Ui(pages[i], t, 960, 540); s.objects[i].SetActive(false); }
        s.mainDevName = Text("Main Dev Name", s.objects[0].transform, "", 960, 800);
        s.mainDevvedThings = Text("Main Dev Things", s.objects[0].transform, "", 960, 600);
        s.mainDevPortrait = Image("Main Dev Portrait", s.objects[0].transform, null, 600, 700);
        s.subDevNames = new TMP_Text[] { Text("Dev Name 1", s.objects[1].transform, "", 600, 800), Text("Dev Name 2", s.objects[1].transform, "", 1300, 800) };
        s.subDevvedThings = new TMP_Text[] { Text("Dev Things 1", s.objects[1].transform, "", 600, 600), Text("Dev Things 2", s.objects[1].transform, "", 1300, 600) };
        s.subDevPortraits = new[] { Image("Dev Portrait 1", s.objects[1].transform, null, 600, 900), Image("Dev Portrait 2", s.objects[1].transform, null, 1300, 900) };
        Text("Playtesters", s.objects[2].transform, "Playtesters\nThank you for playing!", 960, 540);
        Text("Extra Thanks", s.objects[3].transform, "Special thanks", 960, 540);
        // the pages (the real names are in the scene, not in the code: plain ones here); the playtest page comes last, as
        // it hides the next arrow
        CreditsDev Dev(CreditsScript.CreditType type, string[] names, string[] things, string[] other, Color a, Color b) => new CreditsDev
        {
            creditType = type, name = names, things = things, otherThings = other, bgColors = new[] { a, b },
            portraits = System.Array.ConvertAll(names, n => Sprite("portrait " + n)),
        };
        // Dev builds one portrait per name, so "Developer A" gets the sprite "portrait Developer
        // A". Each entry also gets a pair of colours in bgColors.
        s.devs = new[]
        {
            Dev(CreditsScript.CreditType.MainDev, new[] { "Lead Developer" }, new[] { "Programming", "Art", "Music" }, null, new Color(0.2f, 0.4f, 0.8f), new Color(0.1f, 0.2f, 0.4f)),
            Dev(CreditsScript.CreditType.Dev, new[] { "Developer A", "Developer B" }, new[] { "Models" }, new[] { "Sounds" }, new Color(0.8f, 0.3f, 0.2f), new Color(0.4f, 0.1f, 0.1f)),
            Dev(CreditsScript.CreditType.Extra, new[] { "Friends" }, null, null, new Color(0.3f, 0.7f, 0.3f), new Color(0.1f, 0.3f, 0.1f)),
            Dev(CreditsScript.CreditType.Playtest, new[] { "Playtesters" }, null, null, new Color(0.6f, 0.6f, 0.2f), new Color(0.3f, 0.3f, 0.1f)),
        };
        // The Next button's object is kept as s.arrow. Next passes +1 to ButtonClick and Back
        // passes -1.
        s.arrow = Button("Credits Next", t, () => s.ButtonClick(1), ">", 1800, 100).gameObject;
        Button("Credits Back", t, () => s.ButtonClick(-1), "<", 120, 100);
    }
}
