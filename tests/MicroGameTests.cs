using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>The micro-game screen and the micro-games (G1-G15): a notebook collected in School opens the screen, games
/// are played with typed commands, then the rules they rest on.</summary>
public class MicroGameTests : SceneTest
{
    WarioWareScreen screen;

    static string TextOf(string name) => Commands.Named(name).GetComponent<TMP_Text>().text;
    static bool Active(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
    MicroGameBase Prefab(string name) => gc.learningScreen.allMicroGames.Append(gc.learningScreen.horse).First(g => g.name == name);
    static MicroGameBase Game => Object.FindObjectOfType<MicroGameBase>();

    // School in a mode: the player stands in the first room, turns to its notebook and clicks it; `set` changes the
    // screen before its Start (a narrower game pool).
    void Open(string mode, int held = 0, Action<WarioWareScreen> set = null)
    {
        PlayerPrefs.SetString("CurrentMode", mode);
        SceneManager.LoadScene("School");
        c.Frame();
        c.Frame();
        gc = Object.FindObjectOfType<GameControllerScript>();
        gc.notebooks = held;
        gc.player.transform.position = new Vector3(20, 0, 8);
        c.Play("turn Notebook black", "click Notebook black");
        screen = Object.FindObjectOfType<WarioWareScreen>();
        Assert.NotNull(screen);
        set?.Invoke(screen);
    }

    // endless on these games only, played first in this order
    void Endless(params string[] games) => Open("endless", 0, s =>
    {
        s.allMicroGames = games.Select(Prefab).ToList();
        s.microGames = games.Select(Prefab).ToList();
    });

    // story with two notebooks held, straight to the third game (impossible) of a list of this game
    MicroGameBase Impossible(string game)
    {
        Random.InitState(2);
        Open("story", 1, s => { s.gamesToScramble = Enumerable.Repeat(Prefab(game), 4).ToList(); s.gameNum = 2; });
        var g = Next();
        Assert.True(g.impossible);
        return g;
    }

    void Until(Func<bool> done, float seconds = 12)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) c.Frame();
        Assert.True(done());
    }

    // the next game, once spawned and started
    MicroGameBase Next()
    {
        Until(() => screen.gameCreated);
        c.Frame();
        return Game;
    }

    // the game's last beat and its score; true when the screen marked it won
    bool Scored()
    {
        int won = screen.sucessfulGames;
        Until(() => !screen.gameCreated);
        return screen.sucessfulGames > won;
    }

    void Click(string name, string verb = "click") => c.Play(verb + " " + name, "wait 0.05");

    // what a person does on reading each story game
    void Win(MicroGameBase g)
    {
        switch (g)
        {
            case MathMicroGame _:
                var q = Regex.Match(TextOf("Question"), @"(\d)([+-])(\d)=\?");
                if (!q.Success) { c.Play("type 1", "press enter"); break; }
                int x = int.Parse(q.Groups[1].Value), y = int.Parse(q.Groups[3].Value);
                c.Play("type " + (q.Groups[2].Value == "+" ? x + y : x - y), "press enter");
                break;
            case LockerGame _:
                foreach (char d in TextOf("Sticky Note").Substring(0, 2)) Click("Key " + d);
                Click("OK");
                break;
            case BalloonGame _:
                for (int i = 0; i < 5 && Active("Balloon(Clone)"); i++) Click("Balloon(Clone)");
                break;
            case QuarterGame _:
                Click("Quarter Coin");
                break;
        }
    }

    // G1 story: three of the four games, the third impossible with two notebooks; one failure raises the tempo,
    // starts spoop mode and hands back to the run.
    [Fact]
    public void StoryScreenPlaysThreeGamesScoresThemAndHandsBackWithSpoopMode()
    {
        Random.InitState(3);
        Open("story", 1);
        c.Frame();
        Assert.True(gc.learningActive);
        Assert.False(Active("Master HUD"));
        Until(() => screen.beat == 5);
        Assert.True(Active("Instruction") && Active("Icons"));
        Assert.Contains(TextOf("Instruction"), new[] { "Solve!", "Open it!", "Pop them!", "Grab it!" });
        Assert.Single(screen.iconObjects, i => i.activeSelf);
        var scores = new List<bool>();
        for (int n = 0; n < 3; n++)
        {
            var g = Next();
            Assert.Equal(n == 2, g.impossible);
            Assert.Equal(Camera.main.transform.position, GameObject.Find("MicroGameArea").transform.position);
            Win(g);
            scores.Add(Scored());
        }
        Assert.Equal(new[] { true, true, false }, scores);
        Assert.Equal(new[] { "Correct", "Correct", "Incorrect" }, screen.result.Select(r => r.texture.name));
        Assert.Equal(0.8f, gc.baldiScrpt.anger);
        Until(() => screen.beat == 5);
        Assert.Equal("Speed up!", TextOf("Instruction"));
        Assert.True(Active("Master HUD"));
        Until(() => !screen);
        Assert.Equal(145f, gc.thinkPadBPM);
        Assert.True(gc.spoopMode && gc.baldiScrpt.isActiveAndEnabled && !gc.learningActive);
        // the main camera back in the player's view (the core puts it 1 above the player)
        Assert.Equal(new Vector3(0, 1, 0), Camera.main.transform.localPosition);
        Assert.Contains("[sound] Complete", Output);
    }

    // G1 endless: three lives lost on a game with no play of its own (Caseoh, G7), the record saved, back to MainMenu;
    // Pause stops the beat clock between games only.
    [Fact]
    public void EndlessLosesThreeLivesSavesTheRecordAndReturnsToTheMenu()
    {
        Endless("Caseoh");
        c.Frame();
        Assert.True(Active("Games Count"));
        Assert.Equal(1 + 3, screen.microGames.Count);
        c.Play("press escape", "wait 1");
        Assert.True(screen.paused && Active("Paused"));
        int beat = screen.beat;
        c.Play("wait 1");
        Assert.Equal(beat, screen.beat);
        c.Play("press escape");
        Assert.False(screen.paused);
        for (int lives = 2; lives >= 0; lives--)
        {
            Next();
            Assert.False(Scored());
            Assert.Equal(lives, screen.lives);
            Assert.Equal("Incorrect", screen.result[lives].texture.name);
        }
        Assert.Equal(0.8f * 3, gc.baldiScrpt.anger, 3);
        Until(() => screen.beat == 5);
        Assert.Contains("[sound] Game Over Jingle", Output);
        Assert.Equal(3, SaveLoadSystem.Instance.Data.highestMicroGame);
        Until(() => SceneManager.GetActiveScene().name == "MainMenu", 8);
    }

    // G1 rules: the 50th game unlocks MicroFanatic; the round after is a speed-up (instruction at 13, tempo x1.025,
    // spawn at 17). The Test game (G14) wins by itself: its soul falls onto the target.
    [Fact]
    public void FiftiethGameGivesTheTrophyAndTheNextRoundSpeedsUp()
    {
        Open("endless", 0, s =>
        {
            s.allMicroGames = new List<MicroGameBase> { Prefab("Test") };
            s.microGames = Enumerable.Repeat(Prefab("Test"), 49).ToList();
            s.gameNum = 49;
        });
        Next();
        Assert.True(Scored());
        Assert.Equal("50", TextOf("Games Count"));
        Assert.Contains("[trophy] MicroFanatic", Output);
        Until(() => screen.beat == 5);
        Assert.Equal("Speed up!", TextOf("Instruction"));
        Until(() => screen.beat == 13);
        Assert.Equal("Touch it!", TextOf("Instruction"));
        Assert.Equal(140f * 1.025f, screen.bpm, 3);
        Until(() => screen.beat == 0 && screen.gameCreated);
        Assert.True(Scored());
    }

    // G1 rule: with two notebooks the third story game is impossible, but 1 roll in 99 swaps in the horse (G13), which
    // wants right-clicks on it.
    [Fact]
    public void OneRollIn99SwapsTheHorseInForTheImpossibleGame()
    {
        Open("story", 5, s => { s.gamesToScramble = Enumerable.Repeat(Prefab("Test"), 4).ToList(); s.gameNum = 2; });
        Until(() => screen.beat == 8);
        // the scene's other scripts draw k numbers a frame before the screen does: seed so that the screen's draw is 1
        Random.InitState(7);
        c.Frame();
        float drawn = Random.value;
        var probe = new System.Random(7);
        int k = 0;
        while (probe.Next(0, 16777217) / 16777216.0 != drawn) k++;
        Until(() => screen.beatTimer <= 1 / 60f);
        Random.InitState(Enumerable.Range(0, 100000).First(seed => { var r = new System.Random(seed); for (int i = 0; i < k; i++) r.Next(); return r.Next(1, 100) == 1; }));
        var horse = Next();
        Assert.IsType<TameHorseGame>(horse);
        Assert.False(horse.impossible);
        Assert.False(Cursor.visible);
        Click("Horse", "click");
        Click("Fence", "rclick");
        Assert.False(Active("Hearts"));
        for (int i = 0; i < 5 && !Active("Hearts"); i++) Click("Horse", "rclick");
        Assert.True(Active("Hearts"));
        Assert.True(Scored());
        Assert.True(Cursor.visible);
        Assert.Equal(0f, gc.baldiScrpt.anger);
    }

    // G2: the typed answer and Enter win; an empty field at time-up loses.
    [Fact]
    public void MathWinsOnTheExactAnswerAndLosesOnAnEmptyField()
    {
        Random.InitState(1);
        Endless("Math");
        var math = (MathMicroGame)Next();
        Win(math);
        Assert.Equal("Tick", math.result.sprite.name);
        Assert.True(Scored());
        math = (MathMicroGame)Next();
        Assert.False(Scored());
        Assert.Equal("Cross", math.result.sprite.name);
    }

    // G2 rule: only the exact text wins ("07" for 7 loses) and Enter again scores nothing more.
    [Fact]
    public void MathNeedsTheExactText()
    {
        Endless("Math");
        var math = (MathMicroGame)Next();
        c.Play("type 0" + math.answer, "press enter", "type " + math.answer, "press enter");
        Assert.True(math.hasAnswered);
        Assert.False(math.success);
        Assert.False(Scored());
    }

    // G2, G3, G11, G15 rules: the impossible variants never win (three impossible questions; a 14-digit note that
    // changes every frame; a fake item; a declined card).
    [Fact]
    public void ImpossibleVariantsNeverWin()
    {
        Impossible("Math");
        Assert.All(new[] { "Question", "Question 2", "Question 3" }, q => Assert.Contains("+(", TextOf(q)));
        c.Play("type 7", "press enter");
        Assert.False(Scored());
        Impossible("Locker");
        string note = TextOf("Sticky Note");
        Assert.Equal(14, note.Length);
        c.Frame();
        Assert.NotEqual(note, TextOf("Sticky Note"));
        Impossible("Quarter");
        Click("Quarter Coin");
        Assert.NotEqual("Quarter", TextOf("Item Name"));
        Assert.False(Scored());
        Impossible("Card Swipe");
        c.Play("hold lmb", "hover Card");
        c.Do("mouse 0.6 0");
        c.Play("hover Reader Light", "release lmb");
        Assert.Equal("CARD DECLINED", TextOf("Reader Text"));
        Assert.False(Scored());
    }

    // G3: a wrong code clears the display; the note's code opens the locker; 8888 or more gives QuadEight.
    [Fact]
    public void LockerOpensOnTheNotesCodeAfterAWrongTry()
    {
        Endless("Locker");
        var locker = (LockerGame)Next();
        string code = TextOf("Sticky Note");
        Assert.Matches(@"^\d\d$", code);
        foreach (char d in "8888") Click("Key " + d);
        Click("OK");
        Assert.Equal("", locker.display.text);
        Assert.Contains("[trophy] QuadEight", Output);
        Assert.Contains("[sound] Keypad Wrong", Output);
        Win(locker);
        Assert.False(Active("Keypad"));
        Assert.Equal("Locker Open", locker.lockerSprite.sprite.name);
        Assert.True(Scored());
    }

    // G4, G11, G12: clicks on balloons, the quarter and the medic win.
    [Fact]
    public void BalloonsQuarterAndSniperWinOnTheirClicks()
    {
        Endless("Balloons", "Quarter", "Sniper");
        Win(Next());
        Assert.False(Active("Balloon(Clone)"));
        Assert.True(Scored());
        var quarter = Next();
        Click("Hallway Floor");
        Assert.False(quarter.success);
        Win(quarter);
        Assert.Equal("Quarter", TextOf("Item Name"));
        Assert.True(Scored());
        var sniper = (SniperMicrogame)Next();
        c.Play("hover Medic");
        Assert.Equal(Commands.Named("Medic").transform.position, Commands.Named("Scope").transform.position);
        Click("Medic");
        Assert.Equal("Medic Dead", sniper.medic.sprite.name);
        Assert.Equal(0f, sniper.medicMove.speed);
        Assert.True(Scored());
    }

    // G5, G6, G10: Space flips the bottle; counting the shown Brombus with Up wins; 25 key presses reveal the key.
    [Fact]
    public void BottleBrombusAndWindowsXpWinOnTheirKeys()
    {
        Random.InitState(5);
        Endless("Bottle Flip", "Brombus", "Windows XP");
        var bottle = (BottleFlipGame)Next();
        c.Play("press space", "wait 1");
        Assert.InRange(bottle.backgroundTransform.position.x, -222f, -205f);
        Assert.True(Scored());
        Assert.DoesNotContain("[sound] Bottle Flip Theme", Output);
        var brombus = (BrombusGame)Next();
        int shown = Engine.Objects.Count(g => g.activeInHierarchy && Regex.IsMatch(g.name, @"^Brombus \d$"));
        for (int i = 0; i <= shown; i++) c.Play("press uparrow", "wait 0.05");
        Assert.False(brombus.success);
        c.Play("press downarrow", "wait 0.05");
        Assert.Equal(shown.ToString(), TextOf("Count"));
        Assert.True(Scored());
        Next();
        for (int i = 0; i < 26; i++) c.Play("press " + (char)('a' + i % 2));
        Assert.Equal(25, Enumerable.Range(1, 5).Sum(i => TextOf("Key Field " + i).Length));
        Assert.Equal("Windows Activated", Commands.Named("Error Box").GetComponent<Image>().sprite.name);
        Assert.False(Active("Mash Text"));
        Assert.True(Scored());
    }

    // G8: jumping as each cactus comes wins; standing still is a hit and loses.
    [Fact]
    public void DinoJumpsTheCactiAndDiesWhenItStands()
    {
        Endless("Dino");
        var dino = (DinoMicrogame)Next();
        c.Play("wait 0.75", "press space", "wait 0.3");
        Assert.True(dino.dino.anchoredPosition.y > 95);
        c.Play("wait 0.85", "press space");
        Assert.True(Scored());
        dino = (DinoMicrogame)Next();
        Until(() => !dino.success, 2);
        Assert.Equal(0f, dino.GroundANimator.speed);
        Assert.False(Scored());
    }

    // G9: moving the soul up and left dodges both bullets; staying put is a hit (health 1) and loses.
    [Fact]
    public void FloweySoulDodgesOrIsHit()
    {
        Endless("Flowey");
        Next();
        c.Play("hold w", "hold a", "wait 0.5", "release w", "release a", "wait 1");
        Assert.Equal("20 / 20", TextOf("Health"));
        Assert.True(Scored());
        var flowey = (FloweyGame)Next();
        c.Play("wait 1.5");
        Assert.Equal("1 / 20", TextOf("Health"));
        Assert.Equal("Flowey Evil", flowey.floweyImage.sprite.name);
        Assert.False(Scored());
    }

    // G15: a swipe across the reader at the right speed is accepted; too slow and too fast are declined with their text.
    [Fact]
    public void CardSwipeAcceptsOnlyTheRightSpeed()
    {
        Endless("Card Swipe");
        var game = Next();
        void Swipe(float speed)
        {
            c.Play("hold lmb", "hover Card");
            c.Do("mouse " + speed + " 0");
            c.Play("hover Reader Light", "release lmb");
        }
        Swipe(0.2f);
        Assert.Equal("TOO SLOW", TextOf("Reader Text"));
        Swipe(1.2f);
        Assert.Equal("TOO FAST", TextOf("Reader Text"));
        Assert.Equal(100f, Commands.Named("Card").transform.position.x);
        Swipe(0.6f);
        Assert.Equal("ACCEPTED", TextOf("Reader Text"));
        Assert.Equal(500f, Commands.Named("Card").transform.position.x);
        Assert.True(Scored());
    }
}
