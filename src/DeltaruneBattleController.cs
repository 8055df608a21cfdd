/*
 * Runs a turn-based battle against one enemy: each frame it refreshes the HUD and clamps stats,
 * then, during the player's turn, MenuNavigate turns key presses into changes of currentMenu and
 * subMenu, and the switch in Update acts on that state. A confirmed choice sets aboutToBeastTurn,
 * increments stage and clears canBack (FIGHT does this only when its slash coroutine finishes).
 * From the next frame, the early return on aboutToBeastTurn stops the menu switch from repeating
 * the action. NextAttack spawns the enemy attack chosen by stage and hands it a reference to this
 * controller, and EnemyTurnOver destroys that attack and resets the menu state for a new player
 * turn. Enemy numbers are copied from the Enemy component at Start, and the grazer adds to tp
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Playables;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class DeltaruneBattleController : MonoBehaviour
{
    /// <summary>
    /// While true, Update runs the menus; while false, only the HUD refresh and the enemy-attack
    /// branch at the end of Update run. EnemyTurnOver sets it back to true.
    /// </summary>
    public bool yourTurn = true;
    
    public ItemManager normalItemManager;

    /// <summary>
    /// Set once a player action is confirmed; Update then returns before the menu switch, so the
    /// confirming branch runs for a single frame. EnemyTurnOver clears it.
    /// </summary>
    public bool aboutToBeastTurn;
    /// <summary>
    /// Lets X step back through menus; it starts false, confirmation branches clear it so an action
    /// cannot be undone, and only EnemyTurnOver sets it true.
    /// </summary>
    public bool canBack;
    /// <summary>
    /// Counts confirmed player actions and picks the enemy attack in NextAttack; starting at -1,
    /// the first action makes it 0, the first attack slot.
    /// </summary>
    public int stage = -1;

    [Header("Scripts")]
    public PlayerScript player;
    
    [Header("Typewriter Stuff")]
    public DeltaruneDialogueManager typewriter;
    public DeltaruneDialogueManager speechBubble;

    [Header("Assets")] 
    public Slider TpBar;
    public TMP_Text TpText;
    public Slider pHealthBar;
    public Slider pShieldBar;
    public TMP_Text pHealthText;
    public TMP_Text pMaxHealthText;
    public Image pHUD;
    public Sprite[] playerHUDSprites; //0 - Normal, 1 - Talking
    /// <summary>
    /// Indexed by currentOption (0 FIGHT, 1 ACT, 2 ITEM, 3 SPARE, 4 DEFEND) and matched one-to-one
    /// with normalChoices and selectedChoices.
    /// </summary>
    public Image[] buttons;
    public Image[] extraBorders;
    public Color playerColor;

    [Header("Player Animations")]
    public Animator pAnimator;

    [Header("Health & Shield & TP & Defending")]
    public float playerHealth;
    public float playerShield;
    public float playerMaxHealth;
    public float tp;
    public float maxTp;
    public float defense;

    public int choice;
    public int turnStage;

   [Header("Enemy & Stats")]
    public Enemy enemy;
    public string eName;
    [Space]
    public float eHealth;
    public float eMaxHealth;
    [Space]
    public float eMercy;
    public float eMaxMercy;
    /// <summary>
    /// Limits AddMercy to one grant per player turn; cleared by EnemyTurnOver.
    /// </summary>
    private bool mercied;
    [Space]
    public Slider eHealthBar;
    public Slider eMercyBar;
    public TMP_Text eHealthNumber;
    public TMP_Text eMercyNumber;

    [Header("Menus")] 
    public Menu currentMenu = Menu.NONE;
    /// <summary>
    /// Depth inside the current menu: 0 is target selection, and higher values are the following
    /// screens. MenuNavigate raises it with Z and lowers it with X.
    /// </summary>
    public int subMenu;
    public int currentOption;
    public MenuHeart menuHeart;
    [Space]
    public GameObject enemySelection;
    public TMP_Text enemyName;
    [Space]
    public GameObject actSelection;
    public TMP_Text actDescriptionText;
    public string[] actDescriptions;
    [Space]
    public GameObject itemSelection;
    [Space]
    public GameObject slashMenu;

    [Header("Choice UI")]
    public Sprite[] normalChoices;
    public Sprite[] selectedChoices;
    
    [Header("Inventory System")]
    public DeltaItem usedItem;
    public List<DeltaItem> inventory;
    public List<DeltaItem> itemDatabase;
    public TMP_Text itemTextBase;
    public GameObject[] itemSelectionParent;
    public TMP_Text itemDescriptionText;
    public int currentItemPage;
    /// <summary>
    /// Added to menuHeart.currentIndex to reach the inventory entry: 0 on the first item page, 6 on
    /// the second.
    /// </summary>
    public int inventoryIndexOffset;

    [Header("Enemy Attacking")] 
    public DeltaAttack currentAttack;
    public GameObject attackParent;
    public bool enemyAttacking;
    public BeastSoulScript soulScript;

    [Header("You Attacking")] 
    public GameObject attackBar;
    /// <summary>
    /// Local x where the slash bar starts each FIGHT; FixedUpdate moves it left from here toward
    /// the -234 point scored by AttackingMoment.
    /// </summary>
    public float startingPosition = -113f;
    public bool playerShot;

    [Header("Sounds")]
    public AudioSource deltaAudioDevice;
    public AudioClip selectSound;
    public AudioClip menuNavSound;
    public AudioClip damageSound;
    public AudioClip beastDamageSound;
    public AudioClip tpGrazeSound;
    public AudioClip cantSelectSound;
    public AudioClip shootSound;

    /// <summary>
    /// Copies the enemy's stats into float fields, so damage and mercy applied to eHealth and
    /// eMercy are not written back to the Enemy component.
    /// </summary>
    private void Start()
    {
        InitializePlayerValues();
        normalItemManager.ConvertItemsToDelta();
        UpdateItemMenu();
        subMenu = 0;
        currentMenu = Menu.NONE;
        currentOption = 0;

        eName = enemy.name;
        eHealth = enemy.health;
        eMaxHealth = enemy.maxHealth;
        eMercy = enemy.mercy;
        eMaxMercy = enemy.maxMercy;
    }

    private void Update()
    {
        UpdateHUD();
        UpdateValues();
        
        // Reset to the idle sprite every frame; the player-turn branch below swaps it for the
        // talking sprite while a choice is still open.
        pHUD.sprite = playerHUDSprites[0];
        if (yourTurn)
        {
            MenuNavigate();
            // Clears every button to its normal sprite before the active menu case re-selects one.
            foreach (var button in buttons)
            {
                button.sprite = normalChoices[Array.IndexOf(buttons, button)];
            }

            // After a confirmed action the borders go black and the HUD slides down to -104, and
            // the return keeps the menu switch from running the action again.
            if (aboutToBeastTurn)
            {
                foreach (var border in extraBorders)
                {
                    border.color = Color.black;
                }
                
                pHUD.sprite = playerHUDSprites[0];
                pHUD.transform.DOLocalMoveY(-104f, 0.2f);
                return;
            }
            else
            {
                foreach (var border in extraBorders)
                {
                    border.color = playerColor;
                }
                pHUD.sprite = playerHUDSprites[1];
                // While choosing, the HUD rises to -70.75 over 0.2 seconds.
                pHUD.transform.DOLocalMoveY(-70.75f, 0.2f);
                
                // Z only fires the shot while the slash bar is visible and once per attack; playerShot
                // stops FixedUpdate from moving the bar while the coroutine scores the hit.
                if (Input.GetKeyDown(KeyCode.Z) && slashMenu.activeSelf && !playerShot)
                {
                    pAnimator.speed = 1;
                    playerShot = true;
                    StartCoroutine(AttackingMoment());
                }
            }



            // Runs every frame of the player's turn, so each case keeps rebuilding its UI state;
            // cases that perform an action rely on the aboutToBeastTurn return above to run only
            // once.
            switch (currentMenu)
            {
                // Resets the animator and reloads the enemy's opening text every frame while the
                // top command row is active.
                case Menu.NONE:
                    pAnimator.speed = 1;
                    pAnimator.SetBool("actionActive", false);
                    SetDialogue(Dialogue.GetDialogue(enemy.ID, "beastStartingText"), true, typewriter);
                    EnableTypewritter(typewriter);

                    for (var i = 0; i < buttons.Length; i++)
                    {
                        buttons[i].sprite = normalChoices[i];
                    }

                    // MenuNavigate wraps currentOption into 0..4, which keeps this index within
                    // the five buttons.
                    buttons[currentOption].sprite = selectedChoices[currentOption];

                    enemySelection.SetActive(false);

                    itemSelection.SetActive(false);
                    
                    menuHeart.gameObject.SetActive(false);
                    break;
                case Menu.FIGHT:
                    pAnimator.SetBool("actionActive", true);
                    pAnimator.SetTrigger("inFight");
                    buttons[0].sprite = selectedChoices[0];

                    // subMenu 0 shows the target name; any higher value starts the timing bar.
                    if (subMenu == 0)
                    {
                        enemySelection.SetActive(true);
                        
                        slashMenu.SetActive(false);

                        enemyName.text = eName;
                    }
                    else
                    {
                        canBack = false;
                            
                        enemySelection.SetActive(false);
                            
                        // Called every frame, but it only positions the bar while slashMenu is
                        // still hidden, so the bar is reset once and then left to FixedUpdate.
                        StartAtkQTEvent();

                        slashMenu.SetActive(true);
                    }
                    break;
                case Menu.ACT:
                    pAnimator.SetBool("actionActive", true);
                    pAnimator.SetTrigger("inAct");
                    // Read before the subMenu check, so actDescriptions needs an entry for every
                    // index the heart can reach.
                    actDescriptionText.text = actDescriptions[menuHeart.currentIndex];
                    buttons[1].sprite = selectedChoices[1];

                    if (subMenu == 0)
                    {
                        menuHeart.gameObject.SetActive(false);
                        
                        enemySelection.SetActive(true);

                        actSelection.SetActive(false);

                        enemyName.text = eName;
                    }
                    else if (subMenu == 1)
                    {
                        enemySelection.SetActive(false);
                        
                        menuHeart.gameObject.SetActive(true);
                        actSelection.SetActive(true);
                        // Bounds the heart to the act grid whose selectVector values are handled
                        // in the confirm branch below.
                        menuHeart.indexLimit = 3;
                    }
                    else 
                    {
                        // The heart's grid position picks the act: (1,1) trades 16 TP for 20 HP,
                        // (1,0) and any unlisted position add 8 mercy, and (0,0) only shows the
                        // check text.
                        if (menuHeart.selectVector == new Vector2(1, 1))
                        {
                            // With too little TP, e.g. 12, subMenu returns to 1 and the break
                            // leaves the act list open without ending the turn.
                            if (tp >= 16)
                            {
                                tp -= 16;
                                // Can exceed playerMaxHealth until UpdateValues clamps it at the
                                // start of the next frame.
                                playerHealth += 20;
                                SetDialogue(Dialogue.GetDialogue(enemy.ID, "beastables"), true, typewriter);
                            }
                            else
                            {
                                subMenu = 1;
                                break;
                            }
                        }
                        else if (menuHeart.selectVector == new Vector2(1, 0))
                        {
                            AddMercy(8);
                            SetDialogue(Dialogue.GetDialogue(enemy.ID, "beastDiscuss"), true, typewriter);
                        }
                        else if (menuHeart.selectVector == new Vector2(0, 0))
                        {
                            SetDialogue(Dialogue.GetDialogue(enemy.ID, "beastCheck"), true, typewriter);
                        }
                        else
                        {
                            AddMercy(8);
                            SetDialogue(Dialogue.GetDialogue(enemy.ID, "beastMemories"), true, typewriter);
                        }

                        canBack = false;

                        actSelection.SetActive(false);

                        menuHeart.gameObject.SetActive(false);

                        EnableTypewritter(typewriter);

                        stage++;

                        aboutToBeastTurn = true;
                    }

                    break;
                case Menu.ITEM:
                    // Guards the indexing below: with an empty list there is no entry to describe,
                    // so the frame ends after the error sound.
                    if (inventory.Count <= 0)
                    {
                        deltaAudioDevice.PlayOneShot(cantSelectSound);
                        return;
                    }
                    pAnimator.SetBool("actionActive", true);
                    pAnimator.SetTrigger("inItem");
                    // Page offset plus heart index, e.g. heart index 1 on the second page reads
                    // inventory[7].
                    itemDescriptionText.text = inventory[menuHeart.currentIndex + inventoryIndexOffset].description;
                    buttons[2].sprite = selectedChoices[2];
                    
                    if (subMenu == 0)
                    {
                        menuHeart.gameObject.SetActive(true);
                        
                        // Rebuilt every frame while the list is open, so the shown names follow
                        // changes to inventory.
                        UpdateItemMenu();

                        itemSelection.SetActive(true);
                        
                        // The second page starts at index 6, so its limit is Count - 7; with 8
                        // items that gives 1, covering entries 6 and 7.
                        if (currentItemPage == 0)
                        {
                            menuHeart.indexLimit = inventory.Count - 1;
                        }
                        else
                        {
                            menuHeart.indexLimit = inventory.Count - 7;
                        }
                    }
                    else
                    {
                        canBack = false; //keep this here so u can't exploit ts ts

                        // Captured before removal so UseDeltaItem and the dialogue lookup still
                        // see the item.
                        usedItem = inventory[menuHeart.currentIndex + inventoryIndexOffset];
                        Debug.Log(usedItem.name);
                        itemSelection.SetActive(false);
                        UseDeltaItem();
                        
                        menuHeart.gameObject.SetActive(false);

                        // The dialogue key is the item's position in itemDatabase as a string, so
                        // the entry is found by name (the inventory holds copies).
                        SetDialogue(Dialogue.GetDialogue(("Items"), itemDatabase.FindIndex(item => item.name == usedItem.name).ToString()), true, typewriter);

                        EnableTypewritter(typewriter);

                        stage++;
                        // Removed only after its effect and text are set; List.Remove drops the
                        // first entry equal to this reference.
                        inventory.Remove(usedItem);
                        aboutToBeastTurn = true;
                    }
                    break;
                case Menu.SPARE:
                    buttons[3].sprite = selectedChoices[3];
                    // Any subMenu above 0 confirms; MenuNavigate can raise it to 2, and both
                    // values land here.
                    if (subMenu == 0)
                    {
                        enemySelection.SetActive(true);
                        
                        enemyName.text = eName;
                    }
                    else
                    {
                        enemySelection.SetActive(false);
                        canBack = false; //keep this here so u can't exploit ts ts
                        
                        SetDialogue(Dialogue.GetDialogue(enemy.ID, "beastSpared"), true, typewriter);

                        EnableTypewritter(typewriter);

                        deltaAudioDevice.PlayOneShot(selectSound);
                            
                        // Sparing grants 16 TP; UpdateValues keeps the total at or below maxTp.
                        tp += 16;

                        stage++;

                        aboutToBeastTurn = true;
                    }
                    break;
                // Confirms on the frame the option is chosen, with no submenu: the defense
                // multiplier is set, the main text box closes and the speech bubble takes over.
                case Menu.DEFEND:
                    deltaAudioDevice.PlayOneShot(selectSound);
                    buttons[4].sprite = selectedChoices[4];
                    defense = 1.5f;
                    enemySelection.SetActive(false);
                    
                    canBack = false;
                    aboutToBeastTurn = true;
                    stage++;
                    Debug.Log("TESTICLE");
                    SetDialogue(Dialogue.GetDialogue("BeastBubble", "Testicle"),true, speechBubble);
                    EnableTypewritter(speechBubble);
                    CloseDialogue();
                    break;
            }
            return;
        }

        // Outside the player's turn this is the only work besides the HUD refresh, and it keeps
        // the soul active while enemyAttacking is set.
        if (enemyAttacking) //If Beast is attacking then do idle animation and get rid of HUD
        {
            pHUD.sprite = playerHUDSprites[0];
            pHUD.transform.DOLocalMoveY(-104f, 0.2f);
            soulScript.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Runs at the fixed timestep, so the bar's speed of 8 units per step does not depend on frame
    /// rate; from -113 it passes -234 after about 15 steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (slashMenu.activeSelf && playerShot == false)
        {
            attackBar.transform.Translate(-8, 0, 0);
        }
    }

    /// <summary>
    /// Only stores the lines and the interactable flag on the chosen manager; EnableTypewritter
    /// shows it separately.
    /// </summary>
    public void SetDialogue(string[] dialogueInput, bool interactable, DeltaruneDialogueManager focusedTyper)
    {
        focusedTyper.inputText = dialogueInput;
        focusedTyper.isInteractable = interactable;
    }

    /// <summary>
    /// Targets the main typewriter, not the speech bubble.
    /// </summary>
    private void CloseDialogue()
    {
        typewriter.Disable();
    }
    
    /// <summary>
    /// Clamps stats once per frame and refreshes the enemy readouts. The percentage rounds up, so 1
    /// health out of 300 shows 1% rather than 0%.
    /// </summary>
    private void UpdateValues()
    {
        if (tp > maxTp)
        {
            tp = maxTp;
        }

        if (playerHealth > playerMaxHealth)
        {
            playerHealth = playerMaxHealth;
        }

        if (eHealth > eMaxHealth)
        {
            eHealth = eMaxHealth;
        }

        if (eHealth < 0)
        {
            eHealth = 0;
        }

        if (eMercy > eMaxMercy)
        {
            eMercy = eMaxMercy;
        }

        if (eMaxMercy < 0)
        {
            eMercy = 0;
        }

        eHealthNumber.text = Mathf.Ceil((eHealth / eMaxHealth) * 100) + "%";
        eMercyNumber.text = Mathf.Ceil((eMercy / eMaxMercy) * 100) + "%";

        eHealthBar.value = eHealth/eMaxHealth;
        eMercyBar.value = eMercy/eMaxMercy;
    }

    private void UpdateHUD()
    {
        TpText.text = Mathf.Round(tp) + "\n%";
        TpBar.value = tp / maxTp;

        pHealthText.text = playerHealth.ToString();
        pMaxHealthText.text = playerMaxHealth.ToString();
        pHealthBar.value = playerHealth / playerMaxHealth;
        // The shield bar is scaled by playerMaxHealth, so 50 shield with 100 max health fills it
        // halfway.
        pShieldBar.value = playerShield / playerMaxHealth;
    }

    /// <summary>
    /// PlayerScript values are scaled by 5 for this battle, e.g. 20 health becomes 100.
    /// </summary>
    private void InitializePlayerValues()
    {
        playerHealth = player.health * 5;
        playerMaxHealth = player.maxHealth * 5;
        playerShield = player.shield * 5;
    }

    /// <summary>
    /// Changes only menu state; Update reads that state later in the same frame, so a Z press takes
    /// effect immediately.
    /// </summary>
    private void MenuNavigate()
    {
        switch (currentMenu)
        {
            case Menu.NONE:
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    deltaAudioDevice.PlayOneShot(menuNavSound);
                    currentOption -= 1;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    deltaAudioDevice.PlayOneShot(menuNavSound);
                    currentOption += 1;
                }

                // Wraps the cursor: right from 4 goes to 0, and left from 0 goes to 4.
                if (currentOption > 4)
                {
                    currentOption = 0;
                }
                else if (currentOption < 0)
                {
                    currentOption = 4;
                }

                if (Input.GetKeyDown(KeyCode.Z))
                {
                    switch (currentOption)
                    {
                        case 0:
                            currentMenu = Menu.FIGHT;
                            // Freezes the animator while a target is chosen; the shot in Update or
                            // backing out with X sets the speed back to 1.
                            pAnimator.speed = 0;
                            break;
                        case 1:
                            currentMenu = Menu.ACT;
                            break;
                        case 2:
                            currentMenu = Menu.ITEM;
                            break;
                        case 3:
                            currentMenu = Menu.SPARE;
                            break;
                        case 4:
                            currentMenu = Menu.DEFEND;
                            break;
                    }

                    // An empty inventory cancels the ITEM choice without playing the select sound
                    // or closing the text.
                    if (currentMenu == Menu.ITEM && inventory.Count <= 0)
                    {
                        currentMenu = Menu.NONE;
                    }
                    else
                    {
                        deltaAudioDevice.PlayOneShot(selectSound);
                        CloseDialogue();
                    }
                }
                break;
            case Menu.FIGHT:

                if (Input.GetKeyDown(KeyCode.Z))
                {
                    if (subMenu == 0)
                    {
                        subMenu += 1;
                        deltaAudioDevice.PlayOneShot(selectSound);
                    }
                }
                break;
            case Menu.ACT:
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    // ACT goes from 0 (target) to 1 (act list) to 2 (confirm); the confirm step in
                    // Update sends a short-TP case back to 1.
                    if (subMenu < 2)
                    {
                        subMenu += 1;
                        deltaAudioDevice.PlayOneShot(selectSound);
                    }
                }
                break;
            case Menu.ITEM:
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    // Returning here also skips the X handling below for this frame.
                    if (inventory.Count <= 0)
                    {
                        return;
                    }
                    if (subMenu == 0)
                    {
                        subMenu += 1;
                        deltaAudioDevice.PlayOneShot(selectSound);
                    }
                }
                break;
            case Menu.SPARE:
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    // No sound is played here; SPARE's confirm branch in Update plays it.
                    if (subMenu < 2)
                    {
                        subMenu += 1;
                    }
                }
                break;
        }

        // X steps back one submenu level, or from level 0 returns to the command row with the
        // animator running again.
        if (Input.GetKeyDown(KeyCode.X))
        {
            if (canBack)
            {
                if (subMenu > 0)
                {
                    subMenu -= 1;
                }
                else
                {
                    pAnimator.speed = 1;
                    currentMenu = Menu.NONE;

                    switch (currentMenu)
                    {
                        case Menu.NONE:
                            break;
                        case Menu.FIGHT:
                            currentOption = 0;
                            break;
                        case Menu.ACT:
                            currentOption = 1;
                            break;
                        case Menu.ITEM:
                            currentOption = 2;
                            break;
                        case Menu.SPARE:
                            currentOption = 3;
                            break;
                        case Menu.DEFEND:
                            currentOption = 4;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the item's heal values, then caps both health and shield at playerMaxHealth, e.g. 90
    /// health plus a 60 heal gives 100 of 100.
    /// </summary>
    public void UseDeltaItem()
    {
        playerHealth += usedItem.hpHeal;
        playerShield += usedItem.shieldHeal;

        if (playerHealth > playerMaxHealth)
        {
            playerHealth = playerMaxHealth;
        }

        if (playerShield > playerMaxHealth)
        {
            playerShield = playerMaxHealth;
        }
    }

    /// <summary>
    /// Rebuilds the item list from scratch: old entries are destroyed and one clone of itemTextBase
    /// is made per item, the first six on page 0 and the rest on page 1.
    /// </summary>
    public void UpdateItemMenu()
    {
        // Destroy takes effect at the end of the frame, so the old entries still exist while the
        // new ones are added.
        foreach (Transform child in itemSelectionParent[0].transform)
        {
            Destroy(child.gameObject);
        }
        
        foreach (Transform child in itemSelectionParent[1].transform)
        {
            Destroy(child.gameObject);
        }

        // Entries form a two-column grid: each column moves 496 units right and each row moves
        // 67.5 down.
        float xGap = 248 * 2, yOffset = 67.5f;
        Vector2[] positions = {new Vector2(0,0), new Vector2(0,0)};

        int pageDetect = 0;
        
        for (int i = 0; i < inventory.Count; i++)
        {
            // The template's text is set before cloning so the clone carries this item's name.
            itemTextBase.text = inventory[i].name;
            GameObject clone = Instantiate(itemTextBase.gameObject, Vector3.zero, Quaternion.identity);

            // Indexes 0 to 5 fill page 0 and 6 onward fill page 1, matching the offset of 6 set by
            // MenuHeartPageTravel.
            if (i > 5)
            {
                pageDetect = 1;
            }                
                
            clone.transform.SetParent((itemSelectionParent[pageDetect].transform));
            // Position is in world space from the template; e.g. the fourth item (i = 3) sits at
            // column 1, row 1, which is 496 right and 67.5 down.
            clone.transform.position = itemTextBase.transform.position + new Vector3(positions[pageDetect].x * xGap, (positions[pageDetect].y * -yOffset), 0);
            clone.transform.localScale = new Vector3(1, 1, 1);
            
            clone.gameObject.SetActive(true);
            
            positions[pageDetect].x += 1;
            
            // After two entries the column resets and the row advances, so each page fills left to
            // right, then top to bottom.
            if (positions[pageDetect].x == 2)
            {
                positions[pageDetect].x = 0;
                positions[pageDetect].y += 1;
            }
        }
    }

    /// <summary>
    /// Only activates the manager during the player's turn and leaves an already active one alone.
    /// </summary>
    public void EnableTypewritter(DeltaruneDialogueManager typer)
    {
        if (!yourTurn)
            return;
        if (!typer.gameObject.activeSelf)
        {
            typer.gameObject.SetActive(true);                
        }
    }

    /// <summary>
    /// Spawns the attack for the current stage under attackParent and moves the soul to that
    /// attack's start. A stage outside the array, including -1, falls back to the last attack, e.g.
    /// three attacks and stage 5 use attacks[2].
    /// </summary>
    public void NextAttack()
    {
        GameObject newAttack = null;
        
        try
        {
            newAttack = Instantiate(enemy.attacks[stage].gameObject, Vector3.zero, Quaternion.identity);
        }
        catch (IndexOutOfRangeException)
        {
            newAttack = Instantiate(enemy.attacks[enemy.attacks.Length - 1].gameObject, Vector3.zero, Quaternion.identity);
        }
        
        var attackScript = newAttack.GetComponent<DeltaAttack>();
        // Gives the spawned attack a reference back to this controller.
        attackScript.battleParent = this;
        attackScript.transform.SetParent(attackParent.transform);

        // Stored so EnemyTurnOver can destroy it when the enemy turn ends.
        currentAttack = attackScript;
        
        soulScript.transform.localPosition = attackScript.startingPos;
        newAttack.transform.localPosition = new Vector3(0, 0, 0);
        newAttack.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Restores every menu field for a fresh player turn; the heart, item page and page offset must be
    /// cleared or the next item menu would read from a wrong index.
    /// </summary>
    public void EnemyTurnOver()
    {
        // Removes the attack spawned by NextAttack before the menus reopen.
        Destroy(currentAttack.gameObject);
        aboutToBeastTurn = false;
        enemyAttacking = false;
        soulScript.gameObject.SetActive(false);

        //Button stuff
        subMenu = 0;
        currentMenu = Menu.NONE;
        currentOption = 0;
        // Resets the item page and offset; the next two lines then replace the heart position that
        // MenuHeartPageTravel set.
        MenuHeartPageTravel(0);
        menuHeart.selectVector = Vector2.zero;
        menuHeart.currentIndex = 0;
        inventoryIndexOffset = 0;
        yourTurn = true;
        // Lets AddMercy grant mercy again on the coming turn.
        mercied = false;
        defense = 1f;

        canBack = true;
    }

    /// <summary>
    /// Switches the visible item page and resets the heart: page 1 starts at index 0 with offset 6,
    /// matching UpdateItemMenu's split. newPage must be 0 or 1 because it also indexes
    /// itemSelectionParent.
    /// </summary>
    public void MenuHeartPageTravel(int newPage)
    {
        currentItemPage = newPage;
        
        if (newPage == 1) //second
        {
            menuHeart.selectVector = new Vector2(0, 0);
            menuHeart.currentIndex = 0;
            inventoryIndexOffset = 6;
        }
        else
        {
            menuHeart.selectVector = new Vector2(0, 2);
            menuHeart.currentIndex = 4;
            inventoryIndexOffset = 0;
        }
        
        itemSelectionParent[0].gameObject.SetActive(false);
        itemSelectionParent[1].gameObject.SetActive(false);
        itemSelectionParent[newPage].SetActive(true);
    }
    
    
    private void StartAtkQTEvent()
    {
        if (slashMenu.activeSelf)
        {
            return;
        }
        attackBar.transform.localPosition = new Vector3(startingPosition, -144, 0);
    }

    /// <summary>
    /// Scores the shot after a 0.75 second pause and grants 10 TP. After 1.5 more seconds it hides
    /// the bar and hands over the turn the same way the other confirmed actions do.
    /// </summary>
    IEnumerator AttackingMoment()
    {
        deltaAudioDevice.PlayOneShot(shootSound);
        yield return new WaitForSeconds(0.75f);
        // dif is forced to zero or below, so damage peaks at 95 when the bar is at -234 and drops
        // by half the distance, e.g. 40 units off gives 75, down to 0 at 190 units off.
        float attack = 80f, dif = (-234 - attackBar.transform.localPosition.x);
        if (dif > 0)
        {
            dif *= -1;
        }
        Debug.Log(Mathf.RoundToInt(attack + ((dif / 2) + 15)));
        tp += 10;
        eHealth -= Mathf.Max(0, Mathf.RoundToInt(attack + ((dif / 2) + 15)));
        deltaAudioDevice.PlayOneShot(beastDamageSound);
        yield return new WaitForSeconds(1.5f);
        pAnimator.SetBool("actionActive", false);
        slashMenu.SetActive(false);
        aboutToBeastTurn = true;
        stage++;
        // Cleared last so the next FIGHT can fire again.
        playerShot = false;
        SetDialogue(Dialogue.GetDialogue("BeastBubble", "Testicle"),true, speechBubble);
        EnableTypewritter(speechBubble);
        CloseDialogue();
        yield break;
    }

    /// <summary>
    /// Mercy beyond eMaxMercy is clipped by UpdateValues; at 8 per turn and a maximum of 100,
    /// twelve grants reach 96 and the thirteenth is capped at 100.
    /// </summary>
    public void AddMercy(float addedMercy)
    {
        if (mercied)
        {
            return; //cant have more than one instance of mercy while trying to spare or the enemy will become spared way too quickly
        }
        mercied = true;
        eMercy += addedMercy;
    }

    /// <summary>
    /// Cases are matched by name, and MenuNavigate maps currentOption to them explicitly, so the
    /// declaration order need not follow the buttons (SPARE is option 3, DEFEND option 4).
    /// </summary>
    public enum Menu
    {
        NONE,
        FIGHT,
        ACT,
        ITEM,
        DEFEND,
        SPARE
    }
}

/// <summary>
/// Serializable so item lists appear in the Unity inspector; UseDeltaItem adds hpHeal and
/// shieldHeal directly, and name links an inventory copy to its itemDatabase entry.
/// </summary>
[System.Serializable]
public class DeltaItem
{
    public string name;
    public float hpHeal;
    public float shieldHeal;
    public string description;
}
