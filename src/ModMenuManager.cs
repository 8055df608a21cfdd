/*
 * Backs a cheat menu whose buttons and input fields call these public methods to change state on
 * gc, the player and itemManager. Typed numbers go through int.Parse, so text that is not a whole
 * number throws FormatException. An index outside itemPool.itemIndex also throws. Health, max
 * health and shield are doubled, so one typed unit is two points. HarrySkip forces spoop mode and
 * the notebooks if they are missing, then walks the player through the exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ModMenuManager : MonoBehaviour
{

    [Header("Base Things")]

    public GameControllerScript gc;

    public ItemManager itemManager;

    public PlayerScript ps;

    public Transform[] exits;

    public string[] itemNames;

    [Header("Menu Buttons & Texts")]

    public TMP_InputField giveItemInput;

    public TMP_Text keyNames;

    public TMP_Text nameTell;

    public bool noClip;

    public TMP_InputField maxHealthInput;
    public TMP_InputField healthInput;
    public TMP_InputField shieldInput;
    public TMP_InputField notebookInput;

    public Sprite lmao;
    public GameObject lmaoButton;

    // Start is called before the first frame update
    void Start()
    {
        
        // lmaoButton starts hidden and is shown only when the save's lmao flag is set.
        if (gc.currentSave.Data.lmao)
        {
            lmaoButton.SetActive(true);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToggleMenu(GameObject menu)
    {
        menu.SetActive(!menu.activeInHierarchy);
    }

    public void GiveItem()
    {
        // The typed number is an index into itemPool.itemIndex, and that entry's nameID is handed
        // to CollectItem. UpdateId resolves the same index to show its name.
        itemManager.CollectItem(itemManager.itemPool.itemIndex[int.Parse(giveItemInput.text)].nameID, false);
    }

    public void SpoopMode()
    {
        // Collects the salmon and blue notebooks first, then angers Baldi and switches on spoop
        // mode.
        gc.CollectNotebook("salmon", gc.fallbackNotebook);
        gc.CollectNotebook("blue", gc.fallbackNotebook);
        
        gc.baldiScrpt.GetAngry(1f);
        gc.ActivateSpoopMode();
    }

    public void ToggleNoClip()
    {
        noClip = !noClip;
        if (noClip)
        {
            gc.player.gameObject.layer = 5;
        }
        else
        {
            gc.player.gameObject.layer = 9;
        }
    }

    public void ToggleInfStam()
    {
        gc.player.infStamina = !gc.player.infStamina;
    }

    public void UpdateMaxHealth()
    {
        
        // Typing "3" gives 6, the same two-points-per-unit scale used by SetHealth and SetShield.
        gc.player.maxHealth = int.Parse(maxHealthInput.text) * 2;
    }

    public void SetHealth()
    {
        
        gc.player.health = int.Parse(healthInput.text) * 2;
    }

    public void SetShield()
    {

        gc.player.shield = int.Parse(shieldInput.text) * 2;
    }

    public void SetNotebooks()
    {
        gc.notebooks = int.Parse(notebookInput.text);
        // Called right after the assignment so the notebook display shows the new count.
        gc.UpdateNotebookCount();
    }

    public void UpdateId()
    {
        nameTell.text = itemManager.itemPool.itemIndex[int.Parse(giveItemInput.text)].itemName;
    }

    public void ChangeSpeed(float value)
    {
        // The value is compared exactly. 0 passes twice the current speedMultiplier to
        // MultPlayerSpeed, 1 divides by 2, 2 passes 1, and any other value does nothing.
        if (value == 0f)
        {
            
            ps.MultPlayerSpeed(ps.speedMultiplier * 2f);
        }
        if (value == 1f)
        {
            ps.DividePlayerSpeed(2f);
        }
        if (value == 2f)
        {
            ps.MultPlayerSpeed(1f);
        }
    }

    public void UnityIsStupid()
    {
        StartCoroutine(HarrySkip());
    }

    public void UnityIsStupid2()
    {
        // Sets quickSkip, then runs the same skip as UnityIsStupid.
        gc.quickSkip = true;
        StartCoroutine(HarrySkip());
    }

    public IEnumerator HarrySkip()
    {
        // WaitForSeconds runs on scaled time, so timeScale is forced to 1 first; at 0 the waits
        // below would never finish.
        Time.timeScale = 1f;

        if (!gc.spoopMode)
        {
            SpoopMode();
            // Eight red notebooks, added to the salmon and blue ones from SpoopMode.
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
            gc.CollectNotebook("red", gc.fallbackNotebook);
        }

        

        // Teleports through exits in the order 0, 1, 3, 2, 0.4 s apart, so exits needs at least
        // four entries.
        StartCoroutine(ps.Teleport(exits[0]));
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(ps.Teleport(exits[1]));
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(ps.Teleport(exits[3]));
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(ps.Teleport(exits[2]));
    }

    public void ActivateKey()
    {
        // Cleared first so repeated presses do not append twice. For itemNames {"A","B"} the
        // result is "A - 0\nB - 1\n".
        keyNames.text = "";
        for (int i = 0; i < itemNames.Length; i++)
        {
            keyNames.text += itemNames[i] + " - " + i + "\n";
        }
    }

    public void ToggleDebug()
    {
        gc.debugMode = !gc.debugMode;
    }

    public void Lmao()
    {
        // Sets the flag and swaps the sprite on the same chaserHarry.
        gc.chaserHarry.lmao = true;
        gc.chaserHarry.spriteRend.sprite = lmao;
    }

    public void ToggleMicrogames()
    {
        gc.disableMicrogames = !gc.disableMicrogames;
    }

}
