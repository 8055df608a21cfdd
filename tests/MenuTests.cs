/*
 * Drives the menu scenes (Warning, SaveSelect, MainMenu, Secret, Results) through scene loads and
 * typed commands, then checks the shown text, PlayerPrefs, files in `DataDir` and the log in
 * `Output`. `SaveSlot` writes a fresh `PlayerData` to a chosen slot through `SaveLoadSystem`.
 * `Slot` reads a slot's file back independently, and `SaveOptions` edits and saves the current
 * `OptionsData`. Tests that mimic a new start call `Engine.Reset`, and where needed
 * `JSONData<OptionsData>.Invalidate`, before loading again. Values must then come back from the
 * files and prefs rather than from memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Taldi;
using Taldi.JSON;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu jobs (M1-M14) run from the scene builders with typed commands, and the rules they rest on.</summary>
public class MenuTests : SceneTest
{

    static string Scene => SceneManager.GetActiveScene().name;
    static string TextOf(string name) => Commands.Named(name).GetComponent<TMP_Text>().text;
    /// <summary>
    /// This checks `activeInHierarchy`, so an object inside a hidden panel counts as inactive even
    /// if it is active itself.
    /// </summary>
    static bool Active(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
    static T Get<T>(string name) => Commands.Named(name).GetComponent<T>();

    // the load happens at the end of a frame; the scene's Start runs on the next
    void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Two frames are stepped: one finishes the load, and the next runs the new scene's Start.
        c.Frame();
        c.Frame();
    }

    static void SaveSlot(int slot, Action<PlayerData> set = null)
    {
        // `SelectedFile` is set before saving because that pref decides which slot file `Save`
        // writes.
        PlayerPrefs.SetInt("SelectedFile", slot);
        var save = SaveLoadSystem.Instance;
        // Replaces whatever data was loaded, so each slot starts from defaults plus the optional
        // changes made by `set`.
        save.Data = new PlayerData { name = "Ann" };
        set?.Invoke(save.Data);
        save.Save();
    }

    PlayerData Slot(int slot)
    {
        string text = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(DataDir, "Save" + slot)));
        // Each character is shifted down by the length of the product name before the JSON is
        // parsed. For a 5-letter name, the stored 'f' (102) becomes 'a' (97).
        return JsonUtility.FromJson<PlayerData>(new string(text.Select(ch => (char)(ch - Application.productName.Length)).ToArray()));
    }

    static void SaveOptions(Action<OptionsData> set)
    {
        set(OptionsData.Current);
        OptionsData.Current.Save();
    }

    // M1
    [Fact]
    public void WarningAppliesSavedSettingsIgnoresKeysBeforeTheIntroThenTypesTheTextAndOpensSaveSelect()
    {
        // The options are saved before Warning loads, so that scene applies them. Resolution index
        // 3 gives 1280x720 in the assertion below.
        SaveOptions(o => { o.resolutionIndex = 3; o.windowed = true; o.soundVolume = 0.2f; o.musicVolume = 0.9f; });
        Load("Warning");
        // A key pressed before the intro has begun is ignored, and the scene stays.
        c.Play("press space", "wait 0.5");
        Assert.Equal("Warning", Scene);
        Assert.Equal((1280, 720, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.Equal((0.2f, 0.9f), (VolumeController.Instance.soundVolume, VolumeController.Instance.musicVolume));

        c.Play("wait 1");
        Assert.Contains("[sound] warning", Output);
        c.Play("wait 5.5");
        Assert.Contains("[text] Warning Text: The following program contains scene of graphic stupidity among four lifelong friends who compete to embarrass each other....", Output);
        Assert.Equal("SaveSelect", Scene);
    }

    [Fact]
    public void AnyKeySkipsTheWarningOnceTheIntroHasBegun()
    {
        Load("Warning");
        // Once the intro has begun, after 1.5 seconds, any key goes straight to SaveSelect.
        c.Play("wait 1.5", "press x");
        Assert.Equal("SaveSelect", Scene);
    }

    // M2
    [Fact]
    public void SaveSlotIsCreatedWithANameOpenedIntoMainMenuAndDeleted()
    {
        SaveSlot(2, d => d.name = "Bo");
        Load("SaveSelect");
        Assert.Equal(("Empty", "Create", "Bo", "Play"), (TextOf("Save Name 1"), TextOf("Play 1 Label"), TextOf("Save Name 2"), TextOf("Play 2 Label")));
        Assert.False(Active("Delete 1"));

        // An empty slot's Play button opens the name prompt. Return closes it and writes the slot
        // file at once.
        c.Play("click Play 1", "click Name Field", "type Ann", "press return");
        Assert.Equal(("Ann", "Play"), (TextOf("Save Name 1"), TextOf("Play 1 Label")));
        Assert.False(Active("Name Prompt"));
        Assert.Equal("Ann", Slot(1).name);

        // Playing a filled slot stores its number in `SelectedFile`, loads its data and opens the
        // main menu.
        c.Play("click Play 2");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedFile"));
        Assert.Equal("Bo", SaveLoadSystem.Instance.Data.name);

        Load("SaveSelect");
        c.Play("click Delete 2");
        Assert.False(File.Exists(Path.Combine(DataDir, "Save2")));
        Assert.Equal(("Empty", "Create"), (TextOf("Save Name 2"), TextOf("Play 2 Label")));
        Assert.False(Active("Delete 2"));
    }

    [Fact]
    public void DeletingAnEmptySlotClearsOnlyItsPanel()
    {
        SaveSlot(1);
        Load("SaveSelect");
        // Deleting slot 2, which has no file, must leave slot 1's file, the selected slot and the
        // other panels as they were.
        Get<SaveFileManager>("Save Select Canvas").DeleteSaveFile(2);
        Assert.True(File.Exists(Path.Combine(DataDir, "Save1")));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedFile"));
        Assert.Equal(("Ann", "Empty"), (TextOf("Save Name 1"), TextOf("Save Name 3")));
    }

    // M3
    [Fact]
    public void OptionsShowKeptValuesWrapResolutionsAndApplyKeepsThemForTheNextStart()
    {
        SaveOptions(o => { o.fov = 90; o.sensitivity = 2; });
        Load("MainMenu");
        c.Play("click Options");
        Assert.Equal(("FOV (90)", "1920 x 1080", 2f), (TextOf("FOV Text"), TextOf("Resolution"), Get<Slider>("Sensitivity").value));
        // The resolution list wraps. One step back from 1920 x 1080 shows 426 x 240, and two steps
        // forward from there show 2560 x 1440, which is saved as index 1.
        c.Play("click Resolution <");
        Assert.Equal("426 x 240", TextOf("Resolution"));
        c.Play("click Resolution >", "click Resolution >");
        Assert.Equal("2560 x 1440", TextOf("Resolution"));

        // Any change after an Apply makes Apply clickable again, and the next Apply disables it.
        c.Play("click Apply", "drag FOV 95");
        Assert.True(Get<Button>("Apply").interactable);
        c.Play("click Windowed", "drag Sound Volume 0.3", "drag Music Volume 0.6", "pick HUD Scale 2x", "click Apply");
        Assert.False(Get<Button>("Apply").interactable);
        Assert.Equal((2560, 1440, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.Equal((0.3f, 0.6f), (VolumeController.Instance.soundVolume, VolumeController.Instance.musicVolume));
        // One frame passes before the new music volume shows up on the menu music source.
        c.Frame();
        Assert.Contains("[volume] menu music: 0.6", Output);
        string kept = File.ReadAllText(Path.Combine(DataDir, "OptionsData.json"));
        // This substring check depends on the field order of the serialized `OptionsData`.
        Assert.Contains("\"soundVolume\":0.3,\"musicVolume\":0.6,\"fov\":95.0,\"sensitivity\":2.0", kept);
        Assert.Contains("\"windowed\":true,\"familyFriendly\":false,\"resolutionIndex\":1,\"hudScaleIndex\":2", kept);

        // a new start: the file is read again
        JSONData<OptionsData>.Invalidate();
        Engine.Reset();
        Screen.SetResolution(640, 360, FullScreenMode.FullScreenWindow);
        Load("Warning");
        c.Frame();
        Assert.Equal((2560, 1440, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Load("MainMenu");
        c.Play("click Options");
        Assert.Equal(("FOV (95)", "2560 x 1440", 2, true), (TextOf("FOV Text"), TextOf("Resolution"), Get<TMP_Dropdown>("HUD Scale").value, Get<Toggle>("Windowed").isOn));
    }

    // M4
    [Fact]
    public void OldSoundsToggleIsKeptInPlayerPrefsAndRestored()
    {
        Load("MainMenu");
        c.Play("click Options", "click Old Sounds");
        // Clicking the toggle stores both the prefs flag that options were set and the old sounds
        // flag.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("OptionsSet"), PlayerPrefs.GetInt("OldTaldiSounds")));
        Engine.Reset();
        Load("MainMenu");
        c.Play("click Options");
        Assert.True(Get<Toggle>("Old Sounds").isOn);
        c.Play("click Old Sounds");
        Assert.Equal(0, PlayerPrefs.GetInt("OldTaldiSounds"));
    }

    // M5
    [Fact]
    public void PlayerColourSlidersShowTheSaveChangeThePreviewAndSaveWritesTheSlot()
    {
        SaveSlot(1);
        Load("MainMenu");
        c.Play("click Player Color");
        // The slider starts from the slot's saved red value.
        Assert.Equal(122f / 255, Get<Slider>("Red").value);
        c.Play("drag Red 1", "drag Blue 0");
        Assert.Equal(new Color(1, 201f / 255, 0), Get<RawImage>("Color Preview").color);
        // Dragging only changes the preview, and the slot file keeps the old red until Save Color.
        Assert.Equal(122f / 255, Slot(1).playerColor_r);
        c.Play("click Save Color");
        Assert.Equal((1f, 201f / 255, 0f), (Slot(1).playerColor_r, Slot(1).playerColor_g, Slot(1).playerColor_b));
    }

    // M6
    [Fact]
    public void StatisticsShowTheSaveAndHideHarryRowsUntilUnlocked()
    {
        // 93725 seconds shows as 26:02:05 (26 × 3600 = 93600, plus 125 seconds = 2:05), and 61
        // seconds shows as 00:01:01.
        SaveSlot(1, d => { d.playTimeSeconds = 93725; d.timeWithSpeedCoil = 61; d.totalNotebooks = 12; d.HighestNotebooks = 9; d.harrysKilled = 4; });
        Load("MainMenu");
        c.Play("click Statistics");
        Assert.Equal(("26:02:05", "12", "9"), (TextOf("Play Time"), TextOf("Total Notebooks"), TextOf("Highest Notebooks")));
        Assert.False(Active("Harrys Killed Row"));
        Assert.False(Active("Time With Speed Coil Row"));

        // Unlocking in memory and reloading the menu reveals the two hidden rows.
        SaveLoadSystem.Instance.Data.harryModeUnlocked = true;
        Load("MainMenu");
        c.Play("click Statistics");
        Assert.Equal(("00:01:01", "4"), (TextOf("Time With Speed Coil"), TextOf("Harrys Killed")));

        // a run in the mode its button names counts its time, not the paused time
        c.Play("click Stats Back", "click Endless", "wait 0.1");
        Assert.Equal(("School", "endless"), (Scene, UnityEngine.Object.FindObjectOfType<GameControllerScript>().mode));
        // Two seconds of play plus five paused seconds add only 2 to the play time, turning
        // 26:02:05 into 26:02:07.
        c.Play("wait 2", "press escape", "wait 5", "click Quit", "wait 0.1", "click Statistics");
        Assert.Equal("26:02:07", TextOf("Play Time"));
    }

    // M7
    [Fact]
    public void CreditsPageForwardAndBackAndCloseFromTheFirstPage()
    {
        Load("MainMenu");
        var music = Get<AudioSource>("Menu Music");
        c.Play("click Credits");
        // Opening the credits stops the menu music, and closing them from the first page starts it
        // again.
        Assert.False(music.isPlaying);
        Assert.Equal(("Lead Developer", "\n -Programming\n -Art\n -Music"), (TextOf("Main Dev Name"), TextOf("Main Dev Things")));
        c.Play("click Credits Next");
        Assert.Equal(("Developer A", "Developer B"), (TextOf("Dev Name 1"), TextOf("Dev Name 2")));
        Assert.False(Active("Main Dev Page"));
        c.Play("click Credits Next", "click Credits Next");
        Assert.True(Active("Playtest Page"));
        // The last page hides Next, and calling `ButtonClick(1)` there leaves the page where it
        // is.
        Assert.False(Active("Credits Next"));
        Get<CreditsScript>("Credits Panel").ButtonClick(1);
        Assert.True(Active("Playtest Page"));
        c.Play("click Credits Back", "click Credits Back", "click Credits Back");
        Assert.True(Active("Main Dev Page"));
        c.Play("click Credits Back");
        Assert.False(Active("Credits Panel"));
        Assert.True(music.isPlaying);
    }

    // M8
    [Fact]
    public void GameJoltPanelLogsInWithAKnownTokenAndOut()
    {
        // The users file holds one name and token per line, and the login checks the typed pair
        // against it.
        File.WriteAllText(Path.Combine(DataDir, "gamejolt-users.txt"), "ann t0k\n");
        Load("MainMenu");
        c.Play("click GameJolt");
        Assert.Equal(("Logged Out", "LOG IN"), (TextOf("Login Status"), TextOf("Log In Label")));
        c.Play("click Username Field", "type ann", "click Token Field", "type bad", "click Log In", "wait 0.1");
        Assert.Equal("Logged Out", TextOf("Login Status"));
        // Three backspaces clear "bad" before the right token is typed.
        c.Play("click Token Field", "press backspace", "press backspace", "press backspace", "type t0k", "click Log In", "wait 0.1");
        Assert.Equal(("Logged In", "ann", "LOG OUT"), (TextOf("Login Status"), TextOf("GameJolt Name"), TextOf("Log In Label")));
        Assert.Equal("avatar ann", Get<Image>("Profile Picture").sprite.name);
        // While logged in, the same button logs out and restores the blank profile picture.
        c.Play("click Log In");
        Assert.Equal(("Logged Out", "blank pfp"), (TextOf("Login Status"), Get<Image>("Profile Picture").sprite.name));
    }

    // M9
    [Fact]
    public void DiscordPresenceFollowsSaveSelectMainMenuAndSchool()
    {
        SaveSlot(1);
        Load("SaveSelect");
        Assert.Contains("[discord] Selecting a save... |  | rpc_default", Output);
        c.Play("click Play 1", "wait 0.1");
        Assert.Contains("[discord] In the Menus... |  | rpc_default", Output);
        c.Play("click Endless", "wait 0.1");
        Assert.Equal("School", Scene);
        Assert.Contains("[discord] Endless Mode | Microgames: 0 | rpc_endless", Output);
        Assert.Equal("endless", PlayerPrefs.GetString("CurrentMode"));
    }

    // M10
    [Fact]
    public void NoticeMarksAnOutdatedVersionShowsItsAlertOnceAndOpensTheInvite()
    {
        Directory.CreateDirectory(Path.Combine(DataDir, "versions", "raw"));
        // A newer number in the latest-version file marks the shown version as outdated.
        File.WriteAllText(Path.Combine(DataDir, "versions", "raw", "latest"), "1.1");
        Load("MainMenu");
        Assert.Equal("1.0 (OUTDATED)", TextOf("Version"));
        c.Play("click Discord");
        Assert.Contains("[url] https://chat.example/invite", Output);

        File.WriteAllText(Path.Combine(DataDir, "versions", "raw", "latest"), "1.0");
        Load("MainMenu");
        Assert.Equal("1.0", TextOf("Version"));
        // A matching version leaves the text plain and keeps the notice hidden.
        Assert.False(Active("Notice"));
    }

    [Fact]
    public void NoticeWithoutAnAnswerKeepsTheVersion()
    {
        Load("MainMenu");
        Assert.Equal("1.0", TextOf("Version"));
        // Without a version file the text stays plain, but the notice is shown.
        Assert.True(Active("Notice"));
    }

    // M11
    [Fact]
    public void MainMenuDressing()
    {
        // At 1920x1080 the canvas scale factor is 3, and at 854x480 further down it is 2.
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        Load("MainMenu");
        c.Frame();
        // Exactly one of the four menu characters is shown.
        Assert.Single(Enumerable.Range(1, 4), i => Active("Character " + i));
        Assert.StartsWith("menu background", Get<Image>("Background").sprite.name);
        Assert.True(Active("PC Buttons"));
        Assert.False(Active("Mobile Buttons"));
        Assert.Equal(3f, Get<CanvasScaler>("Main Menu Canvas").scaleFactor);
        Assert.Equal(-1, (int)Get<NoKeyboardScript>("Input Field").keyboardType);

        c.Play("hover Play");
        // Hovering a button whitens its label and icon. Moving to the next button dims the
        // previous icon and underlines only the hovered label.
        Assert.Equal((Color.white, Color.white), (Get<TMP_Text>("Play Label").color, Get<Image>("Play Icon").color));
        c.Play("hover Options");
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f), Get<Image>("Play Icon").color);
        Assert.Equal(FontStyles.Underline, Get<TMP_Text>("Options Label").fontStyle);
        c.Play("hover Credits");
        Assert.Equal(FontStyles.Normal, Get<TMP_Text>("Options Label").fontStyle);

        var banner = Commands.Named("Banner").transform;
        float x = banner.localPosition.x;
        // With the time scale at 0 the banner still moves, so its speed comes from unscaled time.
        Time.timeScale = 0;
        c.Frame();
        Assert.Equal(x - (1 / 60f) / Time.fixedUnscaledDeltaTime, banner.localPosition.x, 3);
        // Once past the left edge, the banner jumps back to (540, -198.6667).
        banner.localPosition = new Vector3(-537.5f, 0, 0);
        c.Frame();
        Assert.Equal(new Vector3(540, -198.6667f, 0), banner.localPosition);

        Screen.SetResolution(854, 480, FullScreenMode.Windowed);
        c.Frame();
        Assert.Equal(2f, Get<CanvasScaler>("Main Menu Canvas").scaleFactor);
    }

    [Fact]
    public void UnlockedUnbeatenHarryModeShowsHarry()
    {
        SaveSlot(1, d => d.harryModeUnlocked = true);
        Load("MainMenu");
        c.Frame();
        Assert.True(Active("Harry"));
        // An unlocked, unbeaten Harry mode shows Harry in place of all four characters.
        Assert.DoesNotContain(Enumerable.Range(1, 4), i => Active("Character " + i));
    }

    // M12
    [Fact]
    public void SecretSceneLookStartsTheHandIntroAndTheTriggerUnlocksHarryMode()
    {
        SaveSlot(1);
        Load("MainMenu");
        c.Play("click Secret");
        Assert.Equal("Secret", Scene);
        // Looking at the fader starts the hand intro and its sound. Walking into the trigger then
        // unlocks the mode after about 2 seconds.
        c.Play("turn Abode Fader");
        Assert.Contains("[sound] abode", Output);
        Assert.True(Active("Hand"));
        Assert.True(Get<HandMovement>("Hand").harryIntro);
        c.Play("turn Unlock Trigger", "hold w", "wait 2", "release w");
        Assert.Contains("[sound] harry unlock", Output);
        Assert.Equal("Secret", Scene);
        c.Play("wait 2");
        Assert.Equal("MainMenu", Scene);
        Assert.True(Slot(1).harryModeUnlocked);
    }

    [Fact]
    public void SecretSceneFailureExitShowsTheBoxThenClearsTheFlag()
    {
        // A saved failure flag changes the Secret scene, showing the store fader instead of the
        // abode.
        SaveSlot(1, d => d.failure = true);
        Load("Secret");
        Assert.True(Active("Store Fader"));
        Assert.False(Active("Abode"));
        string title = null;
        // A WinForms timer watches for the message box while the scene runs, records its title and
        // presses OK. It stops once the press succeeds.
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault();
            if (box == null) return;
            title = box.Text;
            if (Commands.ClickBoxButton("click OK")) timer.Stop();
        };
        timer.Start();
        c.Play("turn Store Fader");
        Assert.DoesNotContain("[sound] abode", Output);
        c.Play("turn Store Exit", "hold w", "wait 2", "release w");
        timer.Stop();
        Assert.Equal("superfuckingmario.com says:", title);
        Assert.Equal("MainMenu", Scene);
        // After the box, the menu loads and the failure flag is cleared in the slot file.
        Assert.False(Slot(1).failure);
    }

    // M13
    [Fact]
    public void ResultsShowTheEndlessScoreRaiseTheAttemptsAndReturnToTheMenu()
    {
        // The Results scene reads the mode and the notebook count from these prefs.
        PlayerPrefs.SetString("CurrentMode", "endless");
        PlayerPrefs.SetInt("CurrentBooks", 7);
        Load("Results");
        var attempts = (RectTransform)Commands.Named("Attempts").transform;
        c.Frame();
        Assert.Equal("Score:\n7 Notebooks", TextOf("Score Text"));
        Assert.Equal(new Vector2(10, 0), attempts.anchoredPosition);
        c.Play("wait 1.4");
        // Within 1.4 seconds the attempts text rises from y 0 to y 150. About 0.3 seconds later
        // the scene returns to the main menu.
        Assert.Equal(150f, attempts.anchoredPosition.y, 3);
        Assert.Equal("Results", Scene);
        c.Play("wait 0.3");
        Assert.Equal("MainMenu", Scene);

        PlayerPrefs.SetString("CurrentMode", "story");
        Load("Results");
        c.Frame();
        // In story mode the score is not shown at all.
        Assert.False(Active("Score"));
    }

    // M14
    [Fact]
    public void SettingsStoreGivesDefaultsAndKeepsSetValuesAcrossARestart()
    {
        // Points the settings store at `DataDir`. Clearing `initialized` makes the next read load
        // the store again.
        NorroVik.Options.ValtetoPrefs.path = DataDir;
        Options.initialized = false;
        Assert.Equal((80, true, 1.0f, false), (Options.GetOption<int>("FieldOfView"), Options.GetOption<bool>("FamilyFriendly"),
            Options.GetOption<float>("MouseSens"), Options.GetOption<bool>("DebugMode")));
        Options.SetOption("FieldOfView", 95);
        Options.initialized = false;
        Assert.Equal(95, Options.GetOption<int>("FieldOfView"));
        // The saved file nests the value under a "Gameplay" section, and there is no top-level key
        // for it.
        var file = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "options..json")));
        Assert.Equal(95, (int)file["Gameplay"]["FieldOfView"]);
        Assert.Null(file["FieldOfView"]);
    }
}
