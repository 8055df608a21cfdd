/*
 * Circle that records when the player enters. It ends MrBeast's challenge with EndChallenge(false)
 * when the player leaves, or stays inside after circleChallengerTimer has run out, and its sprite
 * fades from red once its life expires.
 */
using UnityEngine;

public class ChallengeCircle : MonoBehaviour
{
    public float life = 5f;
    private float iDontCareAboutVariableManagementRnTellFutureMeToFixThisBullshit;
    
    public MrBeastScript MrBeast;
    public bool hasEntered;
    public Color newColor;
    public SpriteRenderer render;

    // Start is called before the first frame update
    void Start()
    {
        MrBeast = GameObject.Find("MrBeast").GetComponent<MrBeastScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once life drops below zero, the second timer grows from 0 and drives the fade. Both stop
        // when life passes -1, about a second later, so the fade ends near newColor.
        if (life > -1) {
            life -= Time.deltaTime;
            if (life < 0) {
                iDontCareAboutVariableManagementRnTellFutureMeToFixThisBullshit += Time.deltaTime;
                render.color = Color.Lerp(Color.red,newColor,iDontCareAboutVariableManagementRnTellFutureMeToFixThisBullshit);
            }
        }
    }
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            hasEntered = true;
        }
    }
    void OnTriggerStay(Collider other) {
        if (other.tag == "Player" && MrBeast.circleChallengerTimer <= 0) {
            MrBeast.EndChallenge(false);
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            MrBeast.EndChallenge(false);
        }
    }
}
