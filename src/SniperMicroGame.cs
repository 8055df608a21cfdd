/*
 * Runs the sniper round: the scope follows the cursor, and KillMedic stops the medic, plays the
 * death sound, shows the dead sprite and completes the round. In an impossible round the bucket
 * appears and KillMedic does nothing.
 */
using UnityEngine;
using UnityEngine.UI; 


public class SniperMicrogame : MicroGameBase
{
    
    public Transform Scope;
    public GameObject Bucket;
    public Image medic;
    public Sprite MedicFuckingDead;
    public Animator medicMove;
    public AudioClip MedicDie;
   

    public override void OnGameStart()
    {
        if (impossible)
        {
            Bucket.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
         Scope.transform.position = Input.mousePosition;
    }
    public void KillMedic()
    {
        if (impossible)
        {
             return;
        }
        medicMove.speed = 0;
        sfx.PlayOneShot(MedicDie);
        medic.sprite = MedicFuckingDead;
        CompleteGame();
    }

}
