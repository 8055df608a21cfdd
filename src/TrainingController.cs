/*
 * Switches the active training NPC. StartTrain hides and repositions the previous NPC, returns the
 * player to where it stood at Start, restarts the music for the new NPC and activates the chosen
 * one. ToggleHarry flips between two phases, starting NPC 10 or 9 and setting the lever wall's
 * material.
 */
using UnityEngine;

public class TrainingController : MonoBehaviour
{
    [Header("TRAININGGGGGG")]
    public Vector3 playerStartPos;
    public NPCBase currentNpc;
    public NPCBase[] npcs;
    public AudioClip[] trainingMusic;
    public int index;
    public AudioSource aud;

    [Header("Harry")]
    public MeshRenderer leverWall;
    public Material[] materials;
    public GameObject harryStuff;
    public bool harryPhase2 = false;
    public PlayerScript player;
    public SaveLoadSystem currentSave;

    void Start()
    {
        currentSave = Singleton<SaveLoadSystem>.Instance;
        // Recorded once, so every StartTrain returns the player here.
        playerStartPos = player.transform.position;
        aud = GetComponent<AudioSource>();

        if(currentSave.Data.harryModeUnlocked)
        {
            harryStuff.SetActive(true);
        }
    }

    public void StartTrain(int npc)
    {
        index = npc;
        currentNpc?.gameObject.SetActive(false);
        if(currentNpc != null )
        {
            // Restores the previous NPC to its ogPosition before the new one appears.
            currentNpc.transform.localPosition = currentNpc.ogPosition;
        }
        player.transform.position = playerStartPos;
        aud.Stop();

        // NPC 1 stays silent after the Stop above and sets the lever wall to materials[0]; any
        // other index plays trainingMusic at that index.
        if (npc != 1)
        {
            aud.clip = trainingMusic[npc];
            aud.Play();
        }
        else
        {
            if(npc < 9)
            leverWall.material = materials[0];
        }

        npcs[npc].gameObject.SetActive(true);
        currentNpc = npcs[npc];
    }

    public void ToggleHarry()
    {
        harryPhase2 = !harryPhase2;

        // The material is set after StartTrain, which leaves the wall alone for NPCs 9 and 10. For
        // phase 2, trainingMusic and npcs need at least 11 entries.
        if(harryPhase2)
        {
            StartTrain(10);
            leverWall.material = materials[2];
        }
        else
        {
            StartTrain(9);
            leverWall.material = materials[1];
        }
    }
}
