/*
 * Drives the School scene through SceneTest's typed command player and checks the controller (gc),
 * the player (ps), saved Data and console lines after each step. Each test loads School in a mode
 * through Load, which also turns off the roaming NPCs. It then places the player directly or walks
 * with held keys, advances time with waits, and asserts on the results. Sounds, scene loads and
 * trophies are read back by counting exact console lines, so each Count depends on how often a
 * line was printed since the test began. Stand and Collect wrap the look-then-click pattern used
 * for doors and pickups.
 */
using System;
using System.IO;
using System.Linq;
using Taldi.JSON;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The School core jobs (S1-S10) from the scene builder with typed commands, then the rules they rest on.</summary>
public class SchoolTests : SceneTest
{

    /// <summary>
    /// Transform of the object that Commands.Named resolves, used for positions, children and
    /// components.
    /// </summary>
    static Transform Named(string name) => Commands.Named(name).transform;
    /// <summary>
    /// Scans every object Engine.Objects lists and takes the first with the name. LINQ's First
    /// throws InvalidOperationException when none matches. It is the lookup used where the object
    /// is expected to be inactive.
    /// </summary>
    static GameObject Any(string name) => Engine.Objects.First(g => g.name == name);
    /// <summary>
    /// Reads the sprite name from the transform's Image. An object without an Image gives null from
    /// GetComponent and a NullReferenceException here.
    /// </summary>
    static string SpriteOf(Transform t) => t.GetComponent<Image>().sprite.name;

    /// <summary>
    /// Defaults to story mode. PutAwayRoamers searches the loaded scene, so it must come after
    /// LoadSchool.
    /// </summary>
    void Load(string mode = "story")
    {
        LoadSchool(mode);
        PutAwayRoamers();
    }

    // stands the player at a point, looking at the named object
    void Stand(Vector3 at, string lookAt)
    {
        // Sets the position outright rather than walking there.
        ps.transform.position = at;
        // The turn command aims from the new position, so the position must be set first.
        c.Play("turn " + lookAt);
    }

    /// <summary>
    /// Stands at the position of the notebook's parent, faces the notebook and clicks it, then
    /// waits 0.1 s before the caller reads the counts.
    /// </summary>
    void Collect(string color)
    {
        var notebook = Named("Notebook " + color);
        Stand(notebook.parent.position, notebook.name);
        c.Play("click " + notebook.name, "wait 0.1");
    }

    [Fact]
    public void S1_StoryRunWalksToNotebooksPlaysTheMicroGamesAndWinsAtTheLastExit()
    {
        // The options are saved before Load so that the School scene starts with them.
        var options = JSONData<OptionsData>.Current;
        options.sensitivity = 2; options.fov = 95; options.hudScaleIndex = 3;
        options.Save();
        Load();
        // the saved options: field of view, HUD scale, and a mouse move turns 10 x the base 2 x the saved 2
        Assert.Equal((95f, 3f), (ps.cam.fieldOfView, Any("Master HUD").GetComponent<AutoGUIScaler>().currentScale));
        c.Play("mouse 10 0");
        Assert.Equal(40, ps.transform.eulerAngles.y, 1);
        // Turning back by the same amount restores the starting yaw the scripted walk below relies
        // on.
        c.Play("mouse -10 0");
        // A fixed route: walk forward, face and open Door 1, then walk to the black notebook and
        // click it. Each hold time sets a distance, so a change in walk speed breaks the route.
        c.Play("hold w", "wait 1", "release w", "turn Door 1", "hold w", "wait 0.8", "release w", "click Door 1", "wait 0.1",
            "turn Notebook black", "hold w", "wait 0.7", "release w", "turn Notebook black", "click Notebook black", "wait 0.2");
        Assert.Equal(1, gc.notebooks);
        Assert.False(Any("Notebook black").activeSelf);
        // Collecting the first notebook starts a learning micro-game.
        Assert.True(gc.learningActive);
        // After 35 s the micro-game has ended, and spoop mode and an angry chaser are expected as
        // its outcome.
        c.Play("wait 35");
        Assert.False(gc.learningActive);
        Assert.True(gc.spoopMode);
        Assert.True(gc.baldiScrpt.isActiveAndEnabled && gc.baldiScrpt.anger > 0);

        // Micro-games are turned off and the chaser deactivated so the other nine notebooks can be
        // gathered without interruption or a game over.
        gc.disableMicrogames = true;
        gc.baldiScrpt.gameObject.SetActive(false);
        // Nine colours plus the black notebook already taken make the 10 counted below.
        foreach (var color in new[] { "blue", "brown", "cyan", "green", "orange", "pink", "red", "salmon", "yellow" }) Collect(color);
        Assert.Equal(10, gc.notebooks);
        Assert.Equal("10/10 Notebooks", gc.notebookCount.text);
        // Visits each exit in turn. After the last one the active scene is Results, and the saved
        // totals record four exits.
        foreach (var exit in gc.exits)
        {
            ps.transform.position = exit.position;
            c.Play("wait 0.1");
        }
        Assert.Equal("Results", SceneManager.GetActiveScene().name);
        Assert.True(Data.storyModeBeaten);
        Assert.Equal(10, Data.totalNotebooks);
        Assert.Equal(4, Data.totalExits);
    }

    [Fact]
    public void S1_CaughtByTheAngryChaserIsAGameOverAndANewAttempt()
    {
        Load();
        var baldi = gc.baldiScrpt;
        // The chaser starts 20 units ahead on z, close enough to reach the player within the 2 s
        // wait.
        baldi.transform.position = ps.transform.position + new Vector3(0, 0, 20);
        // Anger plus spoop mode give the same chaser state the story run reaches after its first
        // notebook.
        baldi.GetAngry(1);
        gc.ActivateSpoopMode();
        c.Play("wait 2");
        Assert.True(ps.gameOver);
        Assert.Equal(1, Count("[sound] game over"));
        // 3 s after the game over, School loads again, so its scene line appears a second time and
        // attempts rise to 2.
        c.Play("wait 3");
        Assert.Equal(2, Count("[scene] School"));
        Assert.Equal(2, Data.totalAttempts);
    }

    [Fact]
    public void S2_HudIconsFollowNotebooksAndExitsAndTheDoorVoiceAsksForMore()
    {
        Load();
        gc.disableMicrogames = true;
        // Stepping onto the Need More point with fewer than 10 notebooks plays the voice once.
        ps.transform.position = Named("Need More").position;
        c.Play("wait 0.1");
        Assert.Equal(1, Count("[sound] need more notebooks"));
        Collect("red");
        var nb = Any("Notebook red").GetComponent<NotebookScript>();
        var icons = Named("Notebook Icons");
        Assert.Equal(1, icons.childCount);
        Assert.Equal("notebook red", SpriteOf(icons.GetChild(0)));
        // The notebook's own icon Image is the child placed under Notebook Icons, compared by
        // reference.
        Assert.Same(nb.nbImage, icons.GetChild(0).GetComponent<Image>());
        // an exit counts only once every notebook is in, and once
        ps.transform.position = Named("east").position;
        c.Play("wait 0.1");
        Assert.Equal(0, Named("Exit Icons").childCount);
        // The count is forced to 10 without collecting, and the player steps off to the origin
        // before entering east again.
        gc.notebooks = 10;
        ps.transform.position = Vector3.zero;
        c.Play("wait 0.1");
        // The east exit is entered twice with a step off in between, yet only one exit icon
        // results.
        ps.transform.position = Named("east").position;
        c.Play("wait 0.1");
        ps.transform.position = Vector3.zero;
        c.Play("wait 0.1");
        ps.transform.position = Named("east").position;
        c.Play("wait 0.1");
        Assert.Equal(new[] { "exit east" }, Named("Exit Icons").Cast<Transform>().Select(SpriteOf));
        // With every notebook in, the Need More point stays silent, so the count is still the
        // earlier 1.
        ps.transform.position = Named("Need More").position;
        c.Play("wait 0.1");
        Assert.Equal(1, Count("[sound] need more notebooks"));
    }

    [Fact]
    public void S3_DoorsOpenOnClickCloseAfterTheirTimeLockAndAreHeardUnlessSilenced()
    {
        Load();
        var door = Named("Door 3").GetComponent<Door>();
        var baldi = gc.baldiScrpt;
        baldi.GetAngry(1);
        gc.ActivateSpoopMode();
        Stand(new Vector3(16, 0, 50), "Door 3");
        // One second after the click the door is open and its barrier collider is off.
        c.Play("click Door 3", "wait 1");
        Assert.True(door.isOpened);
        Assert.False(door.barrier.enabled);
        Assert.Equal(1, Count("[sound] door open"));
        // the chaser, who cannot see the player in the room, walks to the door he heard
        Assert.InRange(Vector3.Distance(baldi.transform.position, door.transform.position), 25f, 32f);
        // The chaser is disabled so the rest of the test checks the door alone.
        baldi.gameObject.SetActive(false);
        // At 3.2 s after the click the door has shut by itself and its barrier is back on.
        c.Play("wait 2.2");
        Assert.False(door.isOpened);
        Assert.True(door.barrier.enabled);
        Assert.Equal(1, Count("[sound] door close"));

        // A 2 s lock: a click during it plays the locked sound and leaves the door shut, and once
        // the 2 s pass it unlocks with its own sound.
        door.LockDoor(2);
        c.Play("click Door 3", "wait 0.1");
        Assert.False(door.isOpened);
        Assert.Equal(1, Count("[sound] door locked"));
        c.Play("wait 2");
        Assert.False(door.isLocked);
        Assert.Equal(1, Count("[sound] door unlock"));
    }

    [Fact]
    public void S4_HeartsShieldUberAndDeath()
    {
        // One heart tank collected before loading gives 22 health over 11 heart icons, which is
        // two health per icon.
        Data.heartTanksCollected[0] = true;
        Load();
        c.Play("wait 0.1");
        Assert.Equal(11, Named("Hearts").childCount);
        Assert.Equal(22, ps.health);
        // Damage lowers health at once and adds to Data.healthLost, while ghostHealth keeps the
        // old 22. Half a second later ghostHealth reads -1.
        ps.DamagePlayer(2);
        Assert.Equal(20, ps.health);
        Assert.Equal(2, Data.healthLost);
        Assert.Equal(22, ps.ghostHealth);
        c.Play("wait 0.5");
        Assert.Equal(-1, ps.ghostHealth);
        // Starting from 20 health, HealPlayer(4, true) followed by 2 damage leaves shield 0 and
        // health 19.
        ps.HealPlayer(4, true);
        ps.DamagePlayer(2);
        Assert.Equal((0, 19), (ps.shield, ps.health));
        // While uberTimer runs, plain damage is ignored and health stays 19. DamagePlayer with
        // true still takes 5, down to 14.
        ps.uberTimer = 1;
        ps.DamagePlayer(5);
        Assert.Equal(19, ps.health);
        ps.DamagePlayer(5, true);
        Assert.Equal(14, ps.health);
        // ubered clears itself within 1.1 s.
        ps.ubered = true;
        c.Play("wait 1.1");
        Assert.False(ps.ubered);
        // 14 damage from 14 health empties it. Game over follows, and the reload counts a second
        // attempt.
        ps.DamagePlayer(14);
        c.Play("wait 0.1");
        Assert.True(ps.gameOver);
        c.Play("wait 3");
        Assert.Equal(2, Data.totalAttempts);
        Assert.Equal(1, Count("[sound] game over"));
    }

    [Fact]
    public void S5_PauseMenuOpensWithEscapeShowsProgressResumesRestartsAndQuits()
    {
        Load();
        // 3 of 10 notebooks, which the pause menu shows as 30%.
        gc.notebooks = 3;
        // By 0.6 s after escape, the Right Side panel has reached x 0.
        c.Play("press escape", "wait 0.6");
        Assert.True(gc.gamePaused);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gc.mouseLocked);
        Assert.Equal("30%", Named("Percent Text").GetComponent<TMP_Text>().text);
        Assert.Equal("(story mode)", Named("Mode Text").GetComponent<TMP_Text>().text);
        Assert.Contains(Named("Tip Text").GetComponent<TMP_Text>().text, Named("Pause Menu").GetComponent<PauseMenuScript>().Tips);
        Assert.Equal(0, ((RectTransform)Named("Right Side")).anchoredPosition.x, 1);
        var before = ps.transform.position;
        // With timeScale 0, holding w moves nothing.
        c.Play("hold w", "wait 0.5", "release w");
        Assert.Equal(before, ps.transform.position);
        c.Play("click Resume", "wait 0.1");
        Assert.False(gc.gamePaused || gc.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gc.mouseLocked);
        // Restart reloads School, so its scene line appears twice. Load runs again below to rebind
        // gc and ps to the new scene before Quit is tested.
        c.Play("press escape", "click Restart", "wait 0.1");
        Assert.Equal(2, Count("[scene] School"));
        Load();
        c.Play("press escape", "click Quit", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void S6_ModMenuHandlersActOnPlayerAndGameAndANonNumberIsOnlyLogged()
    {
        // Set before loading so the pause menu offers Mods.
        Data.hasModMenu = true;
        Load();
        c.Play("press escape", "click Mods");
        // Typing 3 in the health field gives health 6, twice the typed number. Typing 7 sets the
        // notebook text.
        c.Play("click Health Input", "type 3", "click Set Health", "click Notebook Input", "type 7", "click Set Notebooks");
        Assert.Equal(6, ps.health);
        Assert.Equal("7/10 Notebooks", gc.notebookCount.text);
        // A non-number in the shield field logs a FormatException to the console and leaves shield
        // at 0.
        c.Play("click Shield Input", "type abc", "click Set Shield");
        Assert.Contains("[error] FormatException", Output);
        Assert.Equal(0, ps.shield);
        // These toggles give infinite stamina, no clip (player layer 5) and disabled micro-games.
        // Dragging the speed slider to 0 leaves a speedMultiplier of 2.
        c.Play("click Infinite Stamina", "click No Clip", "click Micro-games", "drag Speed Slider 0");
        Assert.True(ps.infStamina && gc.disableMicrogames);
        Assert.Equal(5, ps.gameObject.layer);
        Assert.Equal(2, ps.speedMultiplier);
        // Spoop Mode from the menu activates the chaser and sets notebooks to 9.
        c.Play("click Spoop Mode", "wait 0.1");
        Assert.True(gc.spoopMode && gc.baldiScrpt.isActiveAndEnabled);
        Assert.Equal(9, gc.notebooks);
    }

    [Fact]
    public void S6_NoClipWalksThroughAWallAndOffStopsAtIt()
    {
        Data.hasModMenu = true;
        Load();
        ps.transform.position = new Vector3(5, 0, 3.5f);   // Room 1's wall stands at x 9.5..10.5
        // With no clip on, half a second of d carries the player through the wall past x 11.
        c.Play("press escape", "click Mods", "click No Clip", "click Resume", "hold d", "wait 0.5", "release d");
        Assert.True(ps.transform.position.x > 11);
        // With no clip off, walking back with a stops on the wall's east side, between x 11 and
        // 12.
        c.Play("press escape", "click No Clip", "click Resume", "hold a", "wait 0.5", "release a");
        Assert.InRange(ps.transform.position.x, 11f, 12f);
    }

    [Fact]
    public void S7_FamilyFriendlySwapsTheHandAndShowsTheGun()
    {
        // Set before Load so the scene starts with it.
        OptionsData.Current.familyFriendly = true;
        Load();
        Assert.Equal("hand family friendly", Named("Hand").GetComponent<Image>().sprite.name);
        Assert.True(Commands.Named("Funny Gun").activeInHierarchy);
    }

    [Fact]
    public void S8_HandBobsWhenWalkingAndDipsOnItemChange()
    {
        Load();
        var hand = ps.doomHand;
        c.Play("wait 0.2");
        Assert.Equal(-94, hand.transform.localPosition.y, 1);
        c.Play("hold w", "wait 0.5");
        Assert.True(hand.vel > 5);
        c.Play("release w", "wait 1");
        // switchingItem dips the hand to y -150 within 0.7 s. By 0.6 s later it is rising back,
        // between -100 and 0.
        hand.switchingItem = true;
        c.Play("wait 0.7");
        Assert.Equal(-150, hand.transform.localPosition.y, 0);
        c.Play("wait 0.6");
        Assert.InRange(hand.transform.localPosition.y, -100f, 0f);
    }

    [Fact]
    public void S9_TutorWavesOnFirstEntryOnly()
    {
        Load();
        // Walking forward 0.7 s brings the greeting. Backing out and walking in again must not
        // bring a second one.
        c.Play("hold w", "wait 0.7", "release w", "wait 0.6");
        Assert.Equal(1, Count("[sound] tutor hello"));
        c.Play("hold s", "wait 0.7", "release s", "hold w", "wait 0.7", "release w", "wait 0.6");
        Assert.Equal(1, Count("[sound] tutor hello"));
    }

    [Fact]
    public void S10_CutsceneCameraTakesOverAndGivesBack()
    {
        Load();
        var cc = UnityEngine.Object.FindObjectOfType<CutsceneController>();
        // StartCutscene makes the cutscene camera Camera.main and activates the cutscene object.
        // EndCutscene restores the player's camera and hides the object.
        cc.StartCutscene(cc.cutscenes[0]);
        Assert.Equal("Cutscene Camera", Camera.main.name);
        Assert.True(cc.cutscenes[0].activeSelf);
        cc.EndCutscene(cc.cutscenes[0]);
        Assert.Same(ps.cam, Camera.main);
        Assert.False(cc.cutscenes[0].activeSelf);
    }

    [Fact]
    public void WalkRunAndStaminaFollowTheSpeeds()
    {
        Load();
        ps.transform.position = new Vector3(0, 0, 0);
        // One second of walking covers 15 to 15.5 units. A second of running then adds about 24
        // more, to z 39 to 40, and leaves stamina near 90.
        c.Play("hold w", "wait 1", "release w");
        Assert.InRange(ps.transform.position.z, 15f, 15.5f);
        c.Play("hold leftshift", "hold w", "wait 1", "release w", "release leftshift");
        Assert.InRange(ps.transform.position.z, 39f, 40f);
        Assert.InRange(ps.stamina, 89.5f, 90.5f);
        // an empty bar walks, and fills again only standing still
        ps.stamina = 0;
        ps.transform.position = new Vector3(0, 0, 0);
        // With stamina at 0, shift plus w for 0.5 s covers 7.5 to 8 units, the walk speed of 15
        // times 0.5.
        c.Play("hold leftshift", "hold w", "wait 0.5", "release w", "release leftshift");
        Assert.InRange(ps.transform.position.z, 7.5f, 8f);
        Assert.InRange(ps.stamina, 0f, 0.5f);
        // Standing still for 1 s refills about 10 stamina.
        c.Play("wait 1");
        Assert.InRange(ps.stamina, 10f, 10.7f);
    }

    [Fact]
    public void ItemTimersRunDownAndEndTheirEffects()
    {
        Load();
        // Boots are started by a method; repel and the Mr Beast effect are started by fields with
        // 1 s timers.
        ps.ActivateBoots();
        ps.wearingRepel = true;
        ps.repelTimer = 1;
        ps.mrBeasted = true;
        ps.mrBeastTimer = 1;
        c.Play("wait 0.5");
        Assert.True(Commands.Named("Repel Slider").activeSelf);
        // After 0.5 s the repel timer has 0.5 left, which the slider shows as 0.5 / 30.
        Assert.Equal(0.5f / 30, Commands.Named("Repel Slider").GetComponent<Slider>().value, 2);
        c.Play("wait 0.6");
        Assert.False(ps.wearingRepel || ps.mrBeasted);
        Assert.False(Any("Repel Slider").activeSelf);
        Assert.True(ps.bootsActive);
        // The boots outlast the others and are off 15.1 s after activation.
        c.Play("wait 14");
        Assert.False(ps.bootsActive);
    }

    [Fact]
    public void EndlessGameOverEndsAtTheResults()
    {
        Load("endless");
        // In endless mode a game over leads to Results rather than to a School reload.
        gc.GameOver();
        c.Play("wait 3.1");
        Assert.Equal("Results", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MysteryDoorShowsItsTipAndHarryModeLocksEveryDoor()
    {
        Load();
        // In story mode Door 6 starts locked and Door 1 does not.
        Assert.True(Named("Door 6").GetComponent<Door>().isLocked);
        Assert.False(Named("Door 1").GetComponent<Door>().isLocked);
        // Clicking the locked door shows the Locked Tip, which hides again within 5 s.
        Stand(new Vector3(-4, 0, 90), "Door 6");
        c.Play("click Door 6", "wait 0.1");
        Assert.True(Commands.Named("Locked Tip").activeSelf);
        c.Play("wait 5");
        Assert.False(Any("Locked Tip").activeSelf);
        // Reloading in harry mode locks all six doors.
        Load("harry");
        Assert.All(Enumerable.Range(1, 6), i => Assert.True(Named("Door " + i).GetComponent<Door>().isLocked));
    }
}
