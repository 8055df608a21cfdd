/*
 * Runs a door that opens when the player clicks it or an NPC walks into it, stays open for
 * setOpenTime seconds and then closes itself. A separate lock timer keeps it shut and unlocks it
 * when the time runs out. Start locks mystery doors, and every door in "harry" mode, for 999
 * seconds with the locked material. OnInteract lets Baldi hear the opening unless silent opens
 * remain, and SilenceDoor grants three of them. Update must call base.Update, which handles the
 * click raycast, before counting down openTime and lockTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : Interactable
{
    public BoxCollider barrier;
    public bool isMysteryDoor;
    public GameObject tip;
    public float setOpenTime = 3f;

    [Header("Door Materials")]
    public MeshRenderer frontWall;
    public MeshRenderer backWall;
    public Material[] open;
    public Material[] closed;
    public Material[] mysteryDoorLocked;

    [Header("Door States")]
    public int silentOpens;
    public bool isOpened;
    public bool isLocked;
    public float lockTime;
    public float openTime;
    public bool showTip;

    [Header("Audio")]
    private AudioSource aud;

    public AudioClip doorSpray;
    public AudioClip aud_DoorOpen;
    public AudioClip aud_DoorClose;
    public AudioClip aud_DoorLock;
    public AudioClip aud_DoorUnlock;
    public AudioClip aud_DoorTryLocked;

    private void Start()
    {
        PlayerData currentData = Singleton<SaveLoadSystem>.Instance.Data;
        aud = GetComponent<AudioSource>();
        // && binds tighter than ||, so in "harry" mode every door is locked, whether or not it is
        // a mystery door.
        if (isMysteryDoor && !currentData.mysteryDoorOpen || player.gc.mode == "harry")
        {
            frontWall.material = mysteryDoorLocked[0];
            backWall.material = mysteryDoorLocked[0];

            // Update counts lockTime down, so after 999 seconds UnlockDoor runs and the normal
            // closed materials replace the locked one.
            LockDoor(999);
        }
        else
        {
            frontWall.material = closed[0];
            backWall.material = closed[1];
        }
    }

    public override void OnInteract()
    {
        BaldiScript bal = FindObjectOfType<BaldiScript>();
        // Baldi hears the click only when no silent opens are left and the door is shut and
        // unlocked, so clicking an already open door makes no noise.
        if (bal != null && silentOpens <= 0)
        {
            if (!isOpened && !isLocked)
            {
                bal.Hear(transform.position, 1f);
            }
        }
        // The open is made before the count drops, so the last of the silent opens is silent too.
        OpenDoor();
        if (silentOpens > 0)
        {
            silentOpens--;
        }
    }

    public override void OnTouch(Collider other)
    {
        if (!other.CompareTag("NPC"))
        {
            return;
        }
        OpenDoor(true);
    }

    public override void Update()
    {
        base.Update();
        PlayerData data = Singleton<SaveLoadSystem>.Instance.Data;
        // The door stays open while openTime is at or above zero; once it goes negative, an open
        // door closes on that frame.
        if (openTime >= 0)
        {
            openTime -= Time.deltaTime;
        }
        else if (isOpened == true)
        {
            CloseDoor();
        }

        if (lockTime >= 0)
        {
            lockTime -= Time.deltaTime;
            return;
        }
        else if (isLocked)
        {
            UnlockDoor();
        }
    }

    public void UpdateRenderers(bool isOpen)
    {
        if (isOpen)
        {
            frontWall.material = open[0];
            backWall.material = open[1];
        }
        else
        {
            frontWall.material = closed[0];
            backWall.material = closed[1];
        }
    }

    public void OpenDoor(bool byNPC = false)
    {
        // Every call restarts the timer, even on an open door, so repeated clicks or NPC touches
        // keep it open longer.
        openTime = setOpenTime;
        if (!isOpened && !isLocked)
        {
            UpdateRenderers(true);
            isOpened = true;
            // NPC opens through OnTouch never use up silentOpens, so a silenced door stays quiet
            // for NPCs until the player spends the remaining opens.
            if (silentOpens == 0)
            {
                aud.PlayOneShot(aud_DoorOpen);
            }
            barrier.enabled = false;
            return;
        }
        if (isLocked)
        {
            openTime = 0f;
            aud.PlayOneShot(aud_DoorTryLocked);
        }
        // The tip shows only for the player, and showTip stops a second coroutine while the tip is
        // already on screen.
        if (isMysteryDoor && !showTip && isLocked && !byNPC)
        {
            StartCoroutine(ShowText());
        }
    }

    public void CloseDoor()
    {
        UpdateRenderers(false);
        isOpened = false;
        aud.PlayOneShot(aud_DoorClose);
        barrier.enabled = true;
    }

    public void LockDoor(float time)
    {
        // The lock sound plays only when the door goes from unlocked to locked; locking it again
        // just replaces the timer.
        if (!isLocked)
        {
            aud.PlayOneShot(aud_DoorLock);
        }
        lockTime = time;
        isLocked = true;
    }

    public void SilenceDoor()
    {
        // Sets the count to three rather than adding, so silencing twice still gives three quiet
        // opens.
        silentOpens = 3;
    }

    public void UnlockDoor()
    {
        isLocked = false;
        UpdateRenderers(false);
        aud.PlayOneShot(aud_DoorUnlock);
    }

    public IEnumerator ShowText()
    {
        showTip = true;
        // The tip stays visible for five seconds, and showTip is true for that whole time.
        tip.SetActive(true);
        yield return new WaitForSeconds(5f);
        showTip = false;
        tip.SetActive(false);
        yield break;
    }
}
