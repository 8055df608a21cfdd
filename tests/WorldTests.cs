/*
 * Exercises the School scene's side systems through typed commands and direct calls: the objectask
 * board, detention chores, pipes and their compass, the safety star, mud, the hint, the
 * taldicator, cameos, quarters, billboards and water. Load here keeps the task manager and
 * deactivates every NPC, whether listed in gc.npcs or found in the scene, unless its name is
 * passed in keep. Detention puts chores into the task manager and sets off the principal, then
 * moves the player away. Results are read from the controller, the task manager, saved Data and
 * console line counts, and timings come from the waits in each command list.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The School world jobs (W1-W11) from the scene builder with typed commands, then the rules they rest on.</summary>
public class WorldTests : SceneTest
{
    /// <summary>
    /// Task manager taken by Load and used by Detention and the chore tests.
    /// </summary>
    TaskManagingScript tm;

    /// <summary>
    /// LINQ's First throws when no object has the name. It is used where the object may be
    /// inactive.
    /// </summary>
    static GameObject Any(string name) => Engine.Objects.First(g => g.name == name);
    /// <summary>
    /// FindObjectOfType gives an active object of the type, or null when there is none.
    /// </summary>
    static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    // the School scene in a mode, with every NPC put away but the ones named (others would wander into the job)
    void Load(string mode = "story", params string[] keep)
    {
        LoadSchool(mode);
        tm = gc.taskScript;
        // Covers both sources; an NPC in both is simply set twice. A name in keep must match the
        // GameObject name exactly.
        foreach (var npc in gc.npcs.Concat(UnityEngine.Object.FindObjectsOfType<NPCBase>())) npc.gameObject.SetActive(keep.Contains(npc.name));
    }

    void Stand(Vector3 at, string lookAt)
    {
        ps.transform.position = at;
        c.Play("turn " + lookAt);
    }

    void Detention(params string[] chores)
    {
        tm.currentTaskArray = chores; // the chores the principal's random draw gave
        // The principal is switched on and the player given running guilt of 1, then placed on him
        // for 0.1 s, which assigns the chores.
        tm.benson.gameObject.SetActive(true);
        ps.ResetGuilt("running", 1);
        ps.transform.position = tm.benson.transform.position;
        c.Play("wait 0.1");
        // Moved away afterwards so the player no longer stands on the principal.
        ps.transform.position = new Vector3(0, 0, -20);
    }

    /// <summary>
    /// Index of the compass's current sprite in directionSprites, or -1 if it is not there. The
    /// tests treat it as a sector number.
    /// </summary>
    static int Compass => Array.IndexOf(One<PipeCompassScript>().directionSprites, One<PipeCompassScript>().compassSprite.sprite);

    [Fact]
    public void W1_TheNesOpensTheBoardACardReadsAndEscapeLeaves()
    {
        Load();
        // A 0.3 s walk reaches the NES. After 3.4 s more the board is up, the objectasks are
        // unlocked and the trophy is logged.
        Stand(new Vector3(-8, 0, -23), "NES");
        c.Play("hold w", "wait 0.3", "release w", "wait 3.4");
        var board = One<ObjectaskSystem>();
        Assert.True(Data.objectasksUnlocked);
        Assert.Equal(1, Count("[trophy] AndSoItBeginsAgain"));
        c.Play("press z", "wait 0.5");
        Assert.Equal(0, Count("[sound] open task"));
        // Right then up moves the cursor to (100, 80), and z opens card 3's explanation.
        c.Play("press rightarrow", "wait 0.1", "press uparrow", "wait 0.1", "press z", "wait 0.5");
        Assert.Equal(new Vector3(100, 80, 0), board.cursor.transform.localPosition);
        Assert.Equal("objectask explanation 3", board.objectask.GetComponent<Image>().sprite.name);
        // z again, escape and 2 s: the card hides, the player leaves objectasks and the board
        // object is destroyed, which Unity's == null reports.
        c.Play("press z", "wait 0.5", "press escape", "wait 2");
        Assert.False(board.objectask.activeSelf);
        Assert.False(ps.inObjectasks);
        Assert.True(board == null);
    }

    [Fact]
    public void W1_DoneCardsStayShutTheNesUnlocksOnceAndAllTasksDonePlayTheSecretIntro()
    {
        // The tax man card is already done, so moving to it with left and up and pressing z plays
        // no open sound.
        Data.taxManObjectask = true;
        Load();
        One<ActivateObjectasks>().TurnOnNES();
        c.Play("wait 3.4", "press leftarrow", "wait 0.1", "press uparrow", "wait 0.1", "press z", "wait 0.5", "press escape", "wait 2");
        Assert.Equal(0, Count("[sound] open task"));
        // A second TurnOnNES plays the tv sound again but logs no second trophy.
        One<ActivateObjectasks>().TurnOnNES();
        c.Play("wait 0.1");
        Assert.Equal(1, Count("[trophy] AndSoItBeginsAgain"));
        Assert.Equal(2, Count("[sound] tv turn on"));

        // With every objectask flag set, z leaves School still loaded at 20 s and shows Secret by
        // 21 s.
        Data.tryhardSniperObjectask = Data.marioObjectask = Data.prizeObjectask = Data.bensonObjectask = Data.taldiObjectask = Data.beastObjectask = Data.AmberObjectask = true;
        Load();
        One<ActivateObjectasks>().TurnOnNES();
        c.Play("wait 3.4", "press z", "wait 20");
        Assert.Equal("School", SceneManager.GetActiveScene().name);
        c.Play("wait 1");
        Assert.Equal("Secret", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void W2_ADetentionHandsOutPapersAndPickingThemUpFinishesInTime()
    {
        Load();
        // Before any detention, clicking a paper leaves it in place.
        Stand(new Vector3(-4, 0, -2), "Paper 1");
        c.Play("click Paper 1", "wait 0.1");
        Assert.True(Any("Paper 1").activeSelf);
        // The papers chore gives 5 papers and 70 s before firing, and shows the paper count text.
        Detention("papers");
        Assert.True(tm.assigned && tm.papersTask);
        Assert.Equal((5, 70f), (tm.maxPapers, tm.timeUntilFired));
        Assert.True(gc.papelsText.gameObject.activeSelf);
        foreach (var paper in tm.paperObjects)
        {
            // Each paper is clicked from 4 units nearer x 0 and 1 unit lower.
            Stand(paper.transform.position + new Vector3(paper.transform.position.x < 0 ? 4 : -4, -1, 0), paper.name);
            c.Play("click " + paper.name, "wait 0.1");
        }
        // Five papers give four progress sounds and one completion. As the only chore, that one
        // completion also counts a task done and all tasks complete.
        Assert.Equal((4, 1, 1, 1), (Count("[sound] task progress"), Count("[sound] task complete"), Data.tasksDone, Count("[sound] all tasks complete")));
        Assert.True(tm.allTasksDone);
        Assert.Equal(Color.green, gc.papelsText.color);
        Assert.False(gc.bensonTask);
    }

    [Fact]
    public void W2_OverdueChoresFlashTheDistanceAndLunchesToTheBinFinishLate()
    {
        Load();
        Detention("lunch");
        // At 71 s, past the 70 s limit, the bensonicator shows the distance to the principal
        // rounded up, with a km suffix.
        c.Play("wait 71");
        Assert.True(tm.bensonicator.activeSelf);
        Assert.Equal(Mathf.CeilToInt(Vector3.Distance(ps.transform.position, tm.bensonTransform.position)) + " km", tm.kilosAway.text);
        // This click order ends with tm.lunch at 2 and the late chore finished, still setting
        // bensonTask and the saved objectask.
        foreach (var lunch in new[] { "Lunch 1", "Lunch 2", "Recycle Bin", "Lunch 2", "Recycle Bin" })
        {
            Stand(Any(lunch).transform.position + new Vector3(0, -1, -4), lunch);
            c.Play("click " + lunch, "wait 0.1");
        }
        Assert.Equal(2, tm.lunch);
        Assert.True(tm.allTasksDone && gc.bensonTask && Data.bensonObjectask);
        // The bensonicator hides within the next 0.1 s.
        c.Play("wait 0.1");
        Assert.False(tm.bensonicator.activeSelf);
    }

    [Fact]
    public void W3_APipeCarriesThePlayerToTheBasePipeAndMarioDropsTheWayBack()
    {
        Load("story", "Mario");
        Stand(new Vector3(0, 0, -16), "NES");
        // The pipe item is used with rmb. By 0.8 s the compass is visible and points ahead; 2 s
        // later the player stands at the base pipe (-6, 44).
        ps.itemManager.CollectItem("pipe");
        c.Play("press rmb", "wait 0.8");
        Assert.Equal((1f, "compass ahead"), (One<PipeCompassScript>().compassSprite.color.a, One<PipeCompassScript>().compassSprite.sprite.name));
        c.Play("wait 2");
        Assert.Equal((-6f, 44f), (ps.transform.position.x, ps.transform.position.z));
        Assert.Equal(1, Data.pipesUsed);
        Assert.True(gc.marioTask);
        // Another 2 s on the base pipe adds no second use.
        c.Play("wait 2");
        Assert.Equal(1, Data.pipesUsed);
        ps.transform.position = new Vector3(-3, 0, 30);
        // Once the whistle is used, gc.spawnedPipe is set within 3 s. Standing on Base then
        // carries the player to that pipe's x and z, which counts a second use.
        ps.itemManager.CollectItem("whistle");
        c.Play("press rmb", "wait 3");
        Assert.True(gc.spawnedPipe);
        Vector3 mario = gc.spawnedPipe.position;
        ps.transform.position = Base;
        c.Play("wait 2");
        Assert.Equal((mario.x, mario.z), (ps.transform.position.x, ps.transform.position.z));
        Assert.Equal(2, Data.pipesUsed);
    }

    /// <summary>
    /// Where the base pipe sits and where a used pipe item lands the player.
    /// </summary>
    static readonly Vector3 Base = new Vector3(-6, 0, 44);

    [Fact]
    public void W3_CompassSectorsGameOverEscapesAndPipesGo()
    {
        Load();
        // The compass is hidden (alpha 0) while no pipe is out.
        c.Play("wait 0.2");
        Assert.Equal(0f, One<PipeCompassScript>().compassSprite.color.a);
        ps.itemManager.SpawnPipe(new Vector3(0, 4, 0), true);
        // The player stands at -0.8 times at, so the pipe at the origin lies in direction at from
        // them. Ahead at yaw 0 gives sector 0, to the right gives 2, and behind-left at yaw 350
        // gives 5.
        foreach (var (yaw, at, sector) in new[] { (0f, new Vector3(0, 0, 10), 0), (0f, new Vector3(10, 0, 0), 2), (350f, new Vector3(-10, 0, -10), 5) })
        {
            ps.transform.position = at * -0.8f;
            ps.transform.rotation = Quaternion.Euler(0, yaw, 0);
            c.Play("wait 1");
            Assert.Equal(sector, Compass);
        }
        Assert.Equal(1f, One<PipeCompassScript>().compassSprite.color.a);
        // the base pipe with no pipe of Mario's carries nowhere
        ps.transform.position = Base;
        c.Play("wait 2");
        Assert.Equal(0, Data.pipesUsed);
        // caught: the way out through a pipe clears the game over
        ps.transform.position = Vector3.zero;
        gc.GameOver();
        c.Play("wait 2");
        Assert.False(ps.gameOver);
        Assert.Equal((1, true), (Data.taldiEscapes, gc.taldiTask));
        // Spawned pipes are gone after 60 s, while BasePipe remains.
        c.Play("wait 60");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PipeScript>().Where(p => !p.isBasePipe));
        Assert.True(GameObject.Find("BasePipe"));
    }

    [Fact]
    public void W3_RestartingTheHarryFightTakesThePipesAway()
    {
        Load("harry");
        gc.chaserHarry.bossActive = true;
        ps.itemManager.SpawnPipe(new Vector3(0, 4, 0), true);
        // Restart then Restart Checkpoint leave the base pipe as the only PipeScript.
        c.Play("wait 0.1", "press escape", "wait 0.1", "click Restart", "click Restart Checkpoint", "wait 0.1");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PipeScript>());
        Assert.True(One<PipeScript>().isBasePipe);
    }

    [Fact]
    public void W4_TheSafetyStarMakesFirstPrizeGoCrazyAndKillsPlaytime()
    {
        Load("story", "1st Prize", "Playtime");
        foreach (var npc in new[] { "1st Prize", "Playtime" })
        {
            // The NavMeshAgent is disabled so each NPC stays where the player, 12 units off, aims
            // at it.
            Any(npc).GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            Stand(Any(npc).transform.position + new Vector3(12, 0, 0), npc);
            ps.itemManager.CollectItem("safety");
            // Each NPC gets a fresh safety item and 1.6 s after the throw.
            c.Play("press rmb", "wait 1.6");
        }
        Assert.True(gc.lastPlaceTask && gc.sniperTask);
        Assert.Equal(40f, gc.firstPrizeScript.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        Assert.False(Any("Playtime").activeSelf);
        // No shuriken is left in the scene afterwards.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ShurikenScript>());
    }

    [Fact]
    public void W4_TrainingEarnsNoObjectaskAndAStarIgnoresWalls()
    {
        Load("training", "1st Prize");
        Any("1st Prize").GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Stand(Any("1st Prize").transform.position + new Vector3(0, 0, -6), "1st Prize");
        ps.itemManager.CollectItem("safety");
        c.Play("press rmb", "wait 1");
        // In training the hit still sets 1st Prize's speed to 40, but lastPlaceTask stays false.
        Assert.False(gc.lastPlaceTask);
        Assert.Equal(40f, gc.firstPrizeScript.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        // Thrown at a wall, the star is still in the scene 2 s later as one shuriken.
        Stand(new Vector3(0, 0, -20), "Wall");
        ps.itemManager.CollectItem("safety");
        c.Play("press rmb", "wait 2");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ShurikenScript>());
    }

    [Fact]
    public void W5_MudSlowsThePlayerAndMarioAndFades()
    {
        Load("story", "Mario");
        Assert.Equal(6f, gc.marioScript.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        ps.transform.position = new Vector3(6, 0, -20);
        ps.transform.rotation = Quaternion.identity;
        // Backing up a quarter second from (6, 0, -20) reaches mud, which cuts walk and run to a
        // quarter: 15 to 3.75 and 24 to 6.
        c.Play("hold s", "wait 0.25", "release s", "wait 0.1");
        Assert.Equal((3.75f, 6f), (ps.walkSpeed, ps.runSpeed));
        // At (0, 0, -10), out of the mud, both speeds are back within 0.2 s.
        ps.transform.position = new Vector3(0, 0, -10);
        c.Play("wait 0.2");
        Assert.Equal((15f, 24f), (ps.walkSpeed, ps.runSpeed));
        // With boots on, standing in mud again keeps the walk speed at 15.
        ps.ActivateBoots();
        ps.transform.position = new Vector3(6, 0, -25);
        c.Play("wait 0.2");
        Assert.Equal(15f, ps.walkSpeed);
        // After 20 s the mud is gone and Mario's speed has doubled from 6 to 12.
        c.Play("wait 20");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MudScript>());
        Assert.Equal(12f, gc.marioScript.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
    }

    [Fact]
    public void W6_TheSecretHintTypesItsLinesWhileStoppedThenLeaves()
    {
        Load();
        gc.gameOverSim = true; // Harry beaten the lmao way (ChaserHarryScript.BreatheNWin)
        // By 4.1 s time is stopped and the first line is typed.
        c.Play("wait 4.1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("can you hear me...?", gc.hint.text.text);
        // The later lines stand at 27.5 s and 66.5 s in total. At 67.5 s the main menu is loaded
        // with timeScale back at 1.
        c.Play("wait 23.4");
        Assert.Equal("for us to face eachother, there is a challenge ahead of you.", gc.hint.text.text);
        c.Play("wait 39");
        Assert.Equal("farewell.", gc.hint.text.text); // the long line before it no longer types over it
        c.Play("wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void W7_TheTaldicatorShowsTheChaserHearingADoor()
    {
        Data.hasModMenu = true;
        Load();
        var taldicator = Any("Taldicator");
        Assert.False(taldicator.activeSelf);
        // Spoop mode is turned on through the mod menu. The chaser is placed 100 units off, and
        // the door is opened from 10 units away.
        c.Play("press escape", "wait 0.1", "click Mods", "click Spoop Mode", "click Resume", "wait 0.1");
        gc.baldiScrpt.transform.position = new Vector3(0, 0, 100);
        Stand(new Vector3(4, 0, 10), "Door 1");
        c.Play("click Door 1", "wait 0.1");
        var anim = taldicator.GetComponent<Animator>();
        Assert.True(taldicator.activeSelf && anim.GetBool("KnowsLocation"));
        Assert.Equal("NoiseHeard", anim.currentState);
        float y = taldicator.transform.position.y;
        // Another click and 2.1 s bring the taldicator lower, and 1 s more hides it.
        c.Play("click Door 1", "wait 2.1");
        Assert.True(taldicator.transform.position.y < y);
        c.Play("wait 1");
        Assert.False(taldicator.activeSelf);
    }

    [Fact]
    public void W8_W11_SkinnerIsSeenOnceInAWhileSaysHisLineAndRunsOff()
    {
        // Seed 7 replaces TestEnv's seed 1, fixing the random draws that bring Skinner out.
        UnityEngine.Random.InitState(7);
        Load();
        var skinner = Any("Skinner");
        var cameo = Any("Skinner Cameo");
        // Steps single frames, at most 5000, moving between z 80 and 70 until Skinner is active.
        for (int i = 0; i < 5000 && !skinner.activeSelf; i++)
        {
            ps.transform.position = new Vector3(0, 0, i % 2 == 0 ? 80 : 70);
            Engine.Step();
        }
        Assert.True(skinner.activeSelf && cameo.activeSelf);
        Assert.Equal(1, Count("[sound] skinner steamed hams"));
        // 5.1 s later he uses the default sprite material with his billboard enabled, and the
        // cameo is gone 1 s after that.
        c.Play("wait 5.1");
        Assert.Equal("sprites default", skinner.GetComponent<SpriteRenderer>().material.name);
        Assert.True(skinner.GetComponent<SkinnerBillboard>().enabled);
        c.Play("wait 1");
        Assert.False(cameo.activeSelf);
    }

    [Fact]
    public void W9_QuartersStartAtTheQuarterSpawnPoints()
    {
        Load();
        // Each Quarter is expected 4 units above some Quarter Spawn point.
        var spots = Engine.Objects.Where(g => g.name == "Quarter Spawn").Select(g => g.transform.position + Vector3.up * 4).ToList();
        var quarters = Engine.Objects.Where(g => g.name == "Quarter").ToList();
        Assert.Equal(3, quarters.Count);
        Assert.All(quarters, q => Assert.Contains(q.transform.position, spots));
        Assert.All(quarters, q => Assert.Equal("quarter", q.GetComponent<PickupScript>().item.nameID));
    }

    [Fact]
    public void W10_BillboardsFaceTheCameraTheSkyCyclesTheTagSpinsAndTheBeastShakes()
    {
        Load("harry", "1st Prize");
        // At 0.35 s the harry sky has cycled to sky 2, and the 1st prize sprite faces the camera
        // within 1 degree.
        c.Play("turn 1st Prize", "wait 0.35");
        Assert.Equal("harry sky 2", RenderSettings.skybox.name);
        var sprite = Any("1st prize").transform;
        Assert.True(Vector3.Angle(sprite.forward, -Camera.main.transform.forward) < 1);
        // By 0.6 s the faculty tag shows its back sprite.
        c.Play("wait 0.25");
        Assert.Equal("faculty tag back", Any("Faculty Tag").GetComponent<Image>().sprite.name);
        var beast = Any("Beast Cutscene Sprite").transform;
        // With its parent activated, the beast sprite's rotation changes between two 0.1 s waits.
        beast.parent.gameObject.SetActive(true);
        c.Play("wait 0.1");
        var before = beast.rotation;
        c.Play("wait 0.1");
        Assert.NotEqual(before, beast.rotation);
        // Once the NES is on, the last NES Background has its uvRect x near 0.1 after 1 s.
        One<ActivateObjectasks>().TurnOnNES();
        c.Play("wait 1");
        Assert.InRange(Engine.Objects.Last(g => g.name == "NES Background").GetComponent<RawImage>().uvRect.x, 0.09f, 0.11f);
    }

    [Fact]
    public void W11_WaterKillsAnAngryCraftersThroughHisDieClip()
    {
        Load("story", "Crafters");
        ps.itemManager.CollectItem("water");
        // Water on a calm Crafters leaves him active.
        c.Play("press rmb", "wait 0.1");
        Assert.True(Any("Crafters").activeSelf);
        gc.craftScript.angry = true;
        ps.itemManager.CollectItem("water");
        // Once he is angry, water leaves him active at 1.4 s and gone by 1.6 s.
        c.Play("press rmb", "wait 1.4");
        Assert.True(Any("Crafters").activeSelf);
        c.Play("wait 0.2");
        Assert.False(Any("Crafters").activeSelf);
    }
}
