/*
 * Plays the School scene through command strings handed to c.Play, such as wait, press, hold,
 * release, click and turn, and asserts on component fields, named TMP texts and the tagged lines
 * collected in Output. Every test first calls Load, directly or through Battle, which loads the
 * scene in a mode and fills beast and b with the first MrBeastScript and DeltaruneBattleController
 * among Engine.Objects. To reach a state quickly the tests write timers, health, positions and
 * flags directly or call EndChallenge and GameOver, then let a short wait pass before asserting.
 * Many checks hang on the lengths of these waits, since text types and attacks play out over time.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Mr Beast, the battle, the Harry boss and the training room (B1-B4) from the School scene with typed
/// commands, then the rules they rest on.</summary>
public class BattleTests : SceneTest
{
    /// <summary>
    /// Both are filled by Load, which each test reaches directly or through Battle; before that
    /// they are null.
    /// </summary>
    MrBeastScript beast;
    DeltaruneBattleController b;

    /// <summary>
    /// Takes the first object in Engine.Objects that has a T; First throws
    /// InvalidOperationException when none has one, so a missing component fails the test right
    /// where it is looked up.
    /// </summary>
    static T Find<T>() where T : Component => Engine.Objects.Select(g => g.GetComponent<T>()).First(x => x != null);
    static string Text(string name) => Commands.Named(name).GetComponent<TMP_Text>().text;

    void Load(string mode = "story")
    {
        // The mode goes to LoadSchool unchanged; the tests here use story, harry and training.
        LoadSchool(mode);
        beast = Find<MrBeastScript>();
        beast.challengeCooldown = 0; // no wait for his first challenge
        b = Find<DeltaruneBattleController>();
    }

    // waits (at most 20 s) until Mr Beast has caught the player
    void Caught()
    {
        // The condition is checked before each wait, so at most 40 half-second waits run, and none
        // if he has already caught the player.
        for (int i = 0; i < 40 && !beast.challengeActive; i++) c.Play("wait 0.5");
        Assert.True(beast.challengeActive);
    }

    // takes the credit card lying at the start: Mr Beast's pre-fight leads into the battle
    void Battle(int health = 20)
    {
        Load();
        // Set before the card is taken because the battle takes its HP from it: the default 20
        // shows 100 in HP Text, and Battle(6) gives playerHealth 30.
        ps.health = health;
        // turn faces the card and click takes it; the 2.5 s cover the pre-fight, so the controller
        // is active at the assert.
        c.Play("turn Credit Card Pickup", "click Credit Card Pickup", "wait 2.5");
        Assert.True(b.isActiveAndEnabled);
        c.Play("wait 1.5"); // the opening line types
    }

    void Keys(params string[] keys)
    {
        // Each key gets a tenth of a second so the menus react before the next press; the tests'
        // key sequences rely on this order.
        foreach (var k in keys) c.Play("press " + k, "wait 0.1");
    }

    [Fact]
    public void B1_MrBeastChasesCatchesAndLeavingTheCircleEarlyDropsACommonItem()
    {
        Load();
        Caught();
        Assert.Contains("[sound] beast found you", Output);
        Assert.Contains("[sound] beast last to leave", Output);
        Assert.Equal(1, Data.timesMrbeastPutYouOnYoutubeForViews);
        // Vector3 == matches within a squared distance of 1e-10, so the player must stand on one
        // of the challenge spots.
        Assert.Contains(beast.challengeLocations, l => l.position == ps.transform.position);
        c.Play("wait 7");
        // After the 7 s wait the text reads 23, so the count stood at about 30 s when he caught
        // the player.
        Assert.Equal("STAY IN THE CIRCLE!\n23 SECONDS REMAIN!", Text("Challenge Text"));
        // Holding s for 0.6 s walks the player out of the circle, which ends the challenge early.
        c.Play("hold s", "wait 0.6", "release s");
        Assert.False(beast.challengeActive);
        Assert.Contains("[sound] beast leave early", Output);
        // Exactly one spawned pickup must exist, the common item the test's name speaks of.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PickupScript>(), p => p.name == "Pickup(Clone)");
        // Precision 0 compares after rounding to whole seconds, so a cooldown that has already
        // ticked a little still passes.
        Assert.Equal(25, beast.challengeCooldown, 0);
        Assert.False(beast.challengeTextObj.activeSelf);
        // the harmless mistake: touching him during the cooldown does nothing
        ps.transform.position = beast.transform.position;
        c.Play("wait 0.2");
        Assert.False(beast.challengeActive);
        // Still 1: the touch during the cooldown counted no new catch.
        Assert.Equal(1, Data.timesMrbeastPutYouOnYoutubeForViews);
    }

    [Fact]
    public void B1_RewardsFollowTheTimeLeftAndFailingEarlyExplodesOrWithTheTagGivesEpics()
    {
        Load();
        (float left, bool tag, string[] items)[] cases =
        {
            (12, false, new[] { "c", "c", "c" }), (18, false, new[] { "c", "c" }), (24, false, new[] { "c" }),
            (7, false, new[] { "c", "u", "c" }), (3, false, new[] { "u", "r", "u" }), (0, false, new[] { "e" }), (27, true, new[] { "e", "e", "e" }),
        };
        // One item per tier lets each letter map to one name: 12 s left gives three commons, 18
        // two and 24 one; 7 s gives common, uncommon, common; 3 s uncommon, rare, uncommon; 0 s
        // one epic; and with the tag, 27 s gives three epics.
        beast.commonItems = new[] { "zesty" }; beast.uncommonItems = new[] { "bsoda" }; beast.rareItems = new[] { "uber" }; beast.epicItems = new[] { "chug_jug" };
        var names = new[] { ("c", "zesty"), ("u", "bsoda"), ("r", "uber"), ("e", "chug_jug") }.ToDictionary(p => p.Item1, p => p.Item2);
        foreach (var (left, tag, items) in cases)
        {
            // Clones from the previous case are destroyed and a tenth of a second passes, so each
            // case counts only its own drops.
            foreach (var p in UnityEngine.Object.FindObjectsOfType<PickupScript>().Where(p => p.name == "Pickup(Clone)")) UnityEngine.Object.Destroy(p.gameObject);
            c.Play("wait 0.1");
            ps.mrBeasted = tag;
            beast.circleChallengerTimer = left;
            // Called directly with the remaining time written into circleChallengerTimer, which
            // skips the wait in the circle.
            beast.EndChallenge(false);
            c.Play("wait 0.1");
            // Both sides are sorted, so only which item ids dropped is checked, not their order.
            var got = UnityEngine.Object.FindObjectsOfType<PickupScript>().Where(p => p.name == "Pickup(Clone)").Select(p => p.itemNameID).OrderBy(n => n);
            Assert.Equal(items.Select(i => names[i]).OrderBy(n => n), got);
        }
        // None of the seven cases exploded, while the tag sound and the completed sound both
        // played.
        Assert.True(Data.beastObjectask);
        Assert.Equal(0, Data.timesExploded);
        Assert.Contains("[sound] beast tag", Output);
        Assert.Contains("[sound] beast completed", Output);
        ps.mrBeasted = false;
        // This case has ubered set, the tag cleared and 28 s left; its early end explodes and
        // takes health from 20 into the range 0 to 6.
        ps.ubered = true;
        ps.health = 20;
        beast.circleChallengerTimer = 28;
        beast.EndChallenge(false);
        c.Play("wait 0.1");
        Assert.InRange(ps.health, 0, 6);
        Assert.Equal(1, Data.timesExploded);
        Assert.Contains("[sound] beast explosion", Output);
        Assert.Contains("[trophy] NahDontFeelLikeIt", Output);
    }

    [Fact]
    public void B1_RepelMakesHimFleeAndBlocksTheCatchAndACaughtGameOverIsAnEscape()
    {
        Load();
        // Repel on with 30 s on its timer; the player then stands 6 units from him along z, and
        // within 0.3 s he must be spooked.
        ps.wearingRepel = true;
        ps.repelTimer = 30;
        ps.transform.position = beast.transform.position - Vector3.forward * 6;
        c.Play("wait 0.3");
        Assert.True(beast.spooked);
        // Touching him while the repel is on must not start a challenge.
        ps.transform.position = beast.transform.position;
        c.Play("wait 0.2");
        Assert.False(beast.challengeActive);
        ps.wearingRepel = false;
        // With the repel off, the player steps away first, then GameOver is called, and only then
        // touches him; the catch must clear gameOver and count one escape.
        ps.transform.position = new Vector3(0, 0, -20);
        c.Play("wait 0.1");
        gc.GameOver();
        ps.transform.position = beast.transform.position;
        c.Play("wait 0.2");
        Assert.True(beast.challengeActive);
        Assert.False(ps.gameOver);
        Assert.Equal(1, Data.taldiEscapes);
        Assert.True(Data.taldiObjectask);
    }

    [Fact]
    public void B2_TakingTheCardLeadsIntoTheBattleAndAnActTurnPlaysThroughTheEnemyAttack()
    {
        Battle();
        Assert.True(ps.inObjectasks);
        // The battle moves the player to (0, 0, 10) and hides Mr Beast and every other NPC.
        Assert.Equal(new Vector3(0, 0, 10), ps.transform.position);
        Assert.Contains("[sound] beast wait", Output);
        Assert.False(ps.itemManager.theftSource.isPlaying);
        Assert.False(beast.gameObject.activeSelf);
        Assert.True(gc.npcs.Where(n => !(n is MrBeastScript)).All(n => !n.gameObject.activeSelf));
        Assert.Equal("100", Text("HP Text"));
        Assert.Equal("* It's time to go beast mode.", Text("Battle Text Text"));
        // ACT, the enemy, then Beastables without TP (the harmless mistake: back to the list), then Discuss
        Keys("rightarrow", "z", "z", "rightarrow", "downarrow", "z");
        // subMenu 1 with the turn still the player's and aboutToBeastTurn false: the Beastables
        // pick without TP sent the menu back and did not end the turn.
        Assert.Equal(1, b.subMenu);
        Assert.True(b.yourTurn && !b.aboutToBeastTurn);
        // Up from Beastables selects Discuss.
        Keys("uparrow", "z");
        // One Discuss gives 8% mercy and leaves stage at 0.
        Assert.Equal("8%", Text("Enemy Mercy Number"));
        Assert.Equal(0, b.stage);
        Assert.Equal("* You talk to Mr. Beast about the\n  YouTube algorithm.", Text("Battle Text Text"));
        // Each Z comes after a wait long enough for the line to finish typing and moves to the
        // next line; the Z after the bubble starts the enemy attack.
        c.Play("wait 2", "press z", "wait 2");
        Assert.Equal("* As usual, you two get invested.", Text("Battle Text Text"));
        c.Play("press z", "wait 1.5");
        Assert.Equal("Your life is a bad intro.", Text("Beast Bubble Text"));
        c.Play("press z", "wait 0.2");
        Assert.False(b.yourTurn);
        Assert.True(b.soulScript.isActiveAndEnabled);
        Assert.NotNull(b.currentAttack);
        // The attack is spawned under attackParent.
        Assert.Equal(b.attackParent.transform, b.currentAttack.transform.parent);
        // 5.5 s let the attack finish, hurt the soul and hand the turn back with the opening line.
        c.Play("wait 5.5");
        Assert.True(b.yourTurn);
        Assert.Contains("[sound] hurt", Output);
        Assert.True(b.playerHealth < 100);
        Assert.Equal("* It's time to go beast mode.", Text("Battle Text Text"));
    }

    [Fact]
    public void B2_FightScoresByTheBarItemHealsWithItsTextAndSpareGivesTp()
    {
        Battle(6);
        Assert.Equal(30, b.playerHealth);
        Keys("z", "z");
        c.Play("wait 0.25", "press z", "press z", "wait 1"); // the second Z while the shot scores does nothing
        float x = b.attackBar.transform.localPosition.x;
        // A shot scores 95 minus half the bar's distance from x = -234, rounded: at x = -204 it is
        // 95 - 15 = 80, leaving eHealth 500 - 80 = 420.
        Assert.Equal(500 - Mathf.RoundToInt(95 - Mathf.Abs(x + 234) / 2), b.eHealth);
        // The fight gives 10 TP.
        Assert.Equal(10, b.tp);
        c.Play("wait 1.5");
        Assert.Equal(0, b.stage); // the fight ended the first turn: the enemy's first attack is next
        Assert.Equal("Your life is a bad intro.", Text("Beast Bubble Text"));
        c.Play("wait 1", "press z", "wait 5.5");

        // Read after the attack so the heal and TP checks below start from the current values.
        float hp = b.playerHealth, tp = b.tp;
        Keys("rightarrow", "rightarrow", "z", "z");
        // The Zesty Bar heals 60 but HP stops at 100, so from 55 it goes to 100.
        Assert.Equal(Math.Min(100, hp + 60), b.playerHealth);
        // Eating it leaves 7 items in the inventory.
        Assert.Equal(7, b.inventory.Count);
        Assert.Equal("* You ate the Zesty Bar!\n* 60 HP Restored!", Text("Battle Text Text"));
        c.Play("wait 2.5", "press z", "wait 1.5", "press z", "wait 5.5");

        tp = b.tp;
        // Two lefts select SPARE here, as one left selects DEFEND in the defend test; sparing adds
        // 16 TP, capped at 100.
        Keys("leftarrow", "leftarrow", "z", "z");
        Assert.Equal(Math.Min(100, tp + 16), b.tp);
        Assert.Equal("* You spared Mr. Beast!", Text("Battle Text Text"));
        c.Play("wait 1", "press z", "wait 1", "press z", "wait 1", "press z", "wait 1.5");

        Assert.Equal("Your life is a bad intro.", Text("Beast Bubble Text"));
        c.Play("press z", "wait 5.5");

        // a shot long after the bar passed the target does no damage (it used to heal him)
        float eh = b.eHealth;
        Keys("z", "z");
        // By the scoring above, a bar more than 190 units from -234 would score below zero; the
        // check is that such a late shot leaves eHealth unchanged.
        c.Play("wait 1.5", "press z", "wait 3.5", "press z", "wait 5.5");
        Assert.Equal(eh, b.eHealth);

        // after an item from the second page, the next turn's item menu opens on the first page
        Keys("rightarrow", "rightarrow", "z", "downarrow", "downarrow", "downarrow", "z");
        Assert.Equal("* You ate the Shuriken..?\n* ...\n* ATK Rose!", Text("Battle Text Text"));
        c.Play("wait 2.5", "press z", "wait 1", "press z", "wait 1", "press z", "wait 1.5", "press z", "wait 5.5");
        Keys("rightarrow", "rightarrow", "z");
        // After the second-page item, Item Page 1 is the one showing, with a cursor limit of 5.
        Assert.True(Commands.Named("Item Page 1").activeSelf);
        Assert.Equal(5, b.menuHeart.indexLimit);
    }

    [Fact]
    public void B2_DefendHalvesTheHitsTheSoulIsHitOnceInTwoSecondsAndGrazingGivesTpOncePerTenth()
    {
        Battle();
        // One left selects DEFEND, which sets defense to 1.5 for the enemy's turn.
        Keys("leftarrow", "z");
        Assert.Equal(1.5f, b.defense);
        c.Play("wait 1.5", "press z", "wait 0.1");
        b.soulScript.transform.position += new Vector3(0, 200, 0); // out of the attack's line
        // The first attack's projectile prefab, spawned by hand below at chosen distances from the
        // soul.
        var proj = b.enemy.attacks[0].GetComponent<TenSecondTest>().beastProj;
        float tp = b.tp, hp = b.playerHealth;
        var at = b.soulScript.transform.position;
        // Two projectiles 45 units off along x and y graze without hitting: 2 TP gained and no HP
        // lost.
        UnityEngine.Object.Instantiate(proj, at + new Vector3(45, 0, 0), Quaternion.identity);
        UnityEngine.Object.Instantiate(proj, at + new Vector3(0, 45, 0), Quaternion.identity);
        c.Play("wait 0.05");
        Assert.Equal(tp + 2, b.tp);
        Assert.Equal(hp, b.playerHealth);
        c.Play("wait 0.2");
        // Two projectiles on the soul 0.05 s apart: only the first hits, as the single HIT log
        // shows, and each still adds 1 TP, bringing the total to tp + 4.
        UnityEngine.Object.Instantiate(proj, at, Quaternion.identity);
        c.Play("wait 0.05");
        UnityEngine.Object.Instantiate(proj, at, Quaternion.identity);
        c.Play("wait 0.05");
        Assert.Equal(1, Count("[log] HIT!"));
        Assert.InRange(hp - b.playerHealth, 5, 9); // (10 ± 3) / 1.5
        Assert.Equal(tp + 4, b.tp);
        c.Play("wait 5.5");
        Assert.True(b.yourTurn);
        // Defense is back to 1 once the next turn starts.
        Assert.Equal(1, b.defense);
    }

    [Fact]
    public void B3_TheHarryFightStartsAtTheLastExitAndThrownProjectilesStunHimUntilHeFalls()
    {
        // Set before Load so the mod menu opened below is available.
        Data.hasModMenu = true;
        Load("harry");
        var harry = gc.chaserHarry;
        Assert.False(harry.gameObject.activeSelf);
        // escape opens the menu, Quick Skip under Mods jumps to the last exit where the fight
        // starts, and the last escape closes the menu.
        c.Play("press escape", "click Mods", "click Harry Quick Skip", "wait 2", "press escape", "wait 0.1");
        Assert.True(harry.bossActive && harry.healthBar.showItself);
        // 32 health, with one bar segment per point.
        Assert.Equal(32, harry.health);
        Assert.Equal(32, harry.healthBar.segmentParent.transform.childCount);
        Assert.Contains("[sound] Harry Drums", Output);
        Assert.False(beast.gameObject.activeSelf);
        if (ps.holdingProjectile) c.Play("press rmb", "wait 0.1"); // one picked up on the way: used up
        ps.health = 20;
        // pick a harmful projectile up; carried into Harry it does nothing (the mistake); thrown from ten units it hits
        var proj = UnityEngine.Object.FindObjectsOfType<HarryProjectileScript>().First(p => p.damage > 0 && !p.beingCarried);
        // Standing at the projectile's x and z on the ground picks it up within a tenth of a
        // second.
        ps.transform.position = new Vector3(proj.transform.position.x, 0, proj.transform.position.z);
        c.Play("wait 0.1");
        Assert.True(proj.beingCarried && ps.holdingProjectile);
        // Moving Harry onto the carried projectile leaves his health at 32.
        harry.transform.position = proj.transform.position;
        c.Play("wait 0.1");
        Assert.Equal(32, harry.health);
        // Ten units straight ahead, then turn and lmb throw it; the hit takes 2 health and stuns
        // him.
        harry.transform.position = ps.transform.position + ps.transform.forward * 10;
        c.Play("turn Harry", "press lmb", "wait 0.4");
        Assert.Equal(30, harry.health);
        Assert.True(harry.stunTimer > 0);
        // While the fight runs a hit leaves runSpeed at 26 and the drums at tempo 1.04 (to three
        // places); after the last hit runSpeed is 24.
        Assert.Equal(26, ps.runSpeed);
        Assert.Equal(1.04f, gc.loopPlayerDrums.Tempo, 3);
        c.Play("wait 1");
        // A second later the main loop has taken the drums' tempo.
        Assert.Equal(gc.loopPlayerDrums.Tempo, gc.loopPlayerMain.Tempo);
        // the last hit
        harry.health = 2;
        // Leaving out thrown projectiles skips the one used above.
        proj = UnityEngine.Object.FindObjectsOfType<HarryProjectileScript>().First(p => p.damage > 0 && !p.beingCarried && !p.thrown);
        ps.transform.position = new Vector3(proj.transform.position.x, 0, proj.transform.position.z);
        c.Play("wait 0.1");
        harry.transform.position = ps.transform.position + ps.transform.forward * 10;
        c.Play("turn Harry", "press lmb", "wait 0.4");
        Assert.Contains("[trophy] GGWP", Output);
        Assert.True(Data.harryModeBeaten);
        Assert.Equal(24, ps.runSpeed);
        // 5 s after the win the Results scene is active.
        c.Play("wait 5");
        Assert.Equal("Results", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void B3_HarryShootsOnSightHurtsOnContactAndHealingProjectilesHealHim()
    {
        Data.hasModMenu = true;
        Load("harry");
        var harry = gc.chaserHarry;
        c.Play("press escape", "click Mods", "click Harry Quick Skip", "wait 2", "press escape");
        ps.transform.position = new Vector3(0, 0, 0);
        harry.transform.position = new Vector3(0, 0, 40);
        // chaseSpeed 0 keeps him 40 units away, and bowShotTimer 1 makes him shoot within the 1.2
        // s wait.
        harry.chaseSpeed = 0;
        harry.bowShotTimer = 1;
        ps.health = 20;
        c.Play("wait 1.2");
        Assert.Contains("[sound] bow", Output);
        // The arrow flies at height 4, compared in whole units.
        Assert.Equal(4, Find<ArrowScript>().transform.position.y, 0);
        c.Play("wait 0.5");
        // An arrow hit costs 1: 20 to 19.
        Assert.Equal(19, ps.health);
        harry.transform.position = ps.transform.position;
        c.Play("wait 0.7");
        Assert.InRange(ps.health, 10, 11); // 4 on contact and again half a second later (an arrow may add 1)
        harry.health = 28;
        // A fresh projectile from the spawner's prefab, given the player and the spawner by hand
        // before it is thrown.
        var heal = UnityEngine.Object.Instantiate(Find<ProjectileSpawnerScript>().harryProjPrefab, new Vector3(50, 4, 50), Quaternion.identity).GetComponent<HarryProjectileScript>();
        heal.ps = ps;
        heal.projectileSpawner = Find<ProjectileSpawnerScript>();
        c.Play("wait 0.1");
        // damage -2 makes it a healing one; thrown onto Harry, it raises him from 28 to 30.
        heal.damage = -2;
        heal.thrown = true;
        heal.transform.position = harry.transform.position;
        c.Play("wait 0.2");
        Assert.Equal(30, harry.health);
    }

    [Fact]
    public void B4_TrainingPadsSwitchTheNpcResetPlayerAndChoresAndTheLeverBringsHarry()
    {
        Data.harryModeUnlocked = true;
        Load("training");
        var t = Find<TrainingController>();
        var start = ps.transform.position;
        var chores = gc.taskScript;
        chores.assigned = true;
        // Facing pad 6 and walking for 4.5 s reaches it; the pad switches in the NPC, returns the
        // player to the start and clears the chores.
        c.Play("turn Training Pad 6", "hold w", "wait 4.5", "release w");
        Assert.True(beast.isActiveAndEnabled);
        Assert.True(ps.transform.position.x > -30); // back at the start (then a few steps on)
        Assert.Contains("[sound] training music 6", Output);
        Assert.False(chores.assigned);
        chores.assigned = true;
        beast.transform.position += Vector3.right * 5;
        // in training his tag challenge gives the epic items but no objectask
        ps.mrBeasted = true;
        beast.circleChallengerTimer = 27;
        beast.EndChallenge(false);
        Assert.False(Data.beastObjectask);
        // Asserted with no wait, so the three pickups exist right after EndChallenge returns.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<PickupScript>().Count(p => p.name == "Pickup(Clone)"));
        Assert.True(t.harryStuff.activeSelf);
        // Walking at the lever for 5 s pulls it: index 10, npc 10 active, the wall material
        // switched, and Mr Beast hidden and back at ogPosition.
        c.Play("turn Lever", "hold w", "wait 5", "release w");
        Assert.Equal(10, t.index);
        Assert.True(t.npcs[10].isActiveAndEnabled);
        Assert.Equal("lever wall harry 2", t.leverWall.material.name);
        Assert.False(beast.gameObject.activeSelf);
        Assert.Equal(beast.ogPosition, beast.transform.localPosition);
        c.Play("turn Training Pad 2", "hold w", "wait 4.5", "release w");
        // Pad 2 hides npc 10 and brings in npc 2.
        Assert.False(t.npcs[10].gameObject.activeSelf);
        Assert.True(t.npcs[2].isActiveAndEnabled);
        Assert.True(chores.assigned);
        // the harmless mistake: an NPC walking onto a pad starts nothing
        t.npcs[2].transform.position = Commands.Named("Training Pad 4").transform.position;
        c.Play("wait 0.2");
        // index stays 2 after the NPC stands on pad 4.
        Assert.Equal(2, t.index);
    }
}
