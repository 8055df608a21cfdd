/*
 * Grants tension points when a projectile enters this trigger: each hit by a collider tagged
 * DeltaProjectile adds 2 TP to the battle controller, plays the graze sound and runs a short
 * sprite sequence. A 0.1 second cooldown, counted down in Update, ignores further hits inside that
 * window, so two projectiles 0.05 seconds apart give only 2 TP. OnEnable resets the sprite to
 * stages[0].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GrazerScript : MonoBehaviour
{
    public Sprite[] stages; //Starting --.---> ---.-->> --<>- -<*>-
    public Image currentSprite;

    public DeltaruneBattleController deltaruneBattle;
    public BeastSoulScript soul;
    
    public List<Collider> collidedWith;
    public float tpCooldown;
    public Animator grazeAnimator;

    private void OnEnable()
    {
        currentSprite.sprite = stages[0];
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("DeltaProjectile"))
        {
            if (tpCooldown > 0)
            {
                return;
            }
                    
            tpCooldown = 0.1f;
            
            deltaruneBattle.deltaAudioDevice.PlayOneShot(deltaruneBattle.tpGrazeSound);
            deltaruneBattle.tp += 2;
            StartCoroutine(GrazeAnim());
        }
    }

    public void OnTriggerExit()
    {
        
    }

    IEnumerator GrazeAnim()
    {
        for (int i = 5; i > 0; i--) //go from 5 to 1, sprite indexing from 4-0
        {
            // The first sprite shows at once and each later one waits 0.05 seconds, so the
            // sequence ends on stages[0] after 0.2 seconds.
            if (i != 5)
            {
                yield return new WaitForSeconds(0.05f);
            }
            Debug.Log(stages[i-1]);
            currentSprite.sprite = stages[i-1];
        }
    }
    
    void Update()
    {
        if (tpCooldown > 0)
        {
            tpCooldown -= Time.deltaTime;
        }
    }
}
