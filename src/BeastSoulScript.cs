/*
 * Drives the player's soul during an enemy attack and applies damage when projectiles touch it.
 * Movement runs only while the battle controller reports enemyAttacking. A hit starts a two-second
 * cooldown during which further projectiles do nothing.
 */
using UnityEngine;
using Taldi.JSON;

public class BeastSoulScript : MonoBehaviour
{
    public float playerSpeed;
    public CharacterController cc;

    public Vector3 moveDirection;
    private float sensitivity;
    public bool sensitivityActive;
    public DeltaruneBattleController deltaruneBattle;
    public float multiFactor = 0.21875f;
    public float cooldown = 0f;
    void Start()
    {
        // Turns on analog scaling when the analogMove option is set, so partial stick tilt moves
        // slower.
        if(JSONData<OptionsData>.Current.analogMove)
            sensitivityActive = true;

        // Scales speed with screen width so crossing the box takes the same share of time; at 1920
        // px, 1920 × 0.21875 / 1.75 = 240.
        playerSpeed = Screen.width * multiFactor / 1.75f;
    }

    // Update is called once per frame
    void Update()
    {

        if(deltaruneBattle.enemyAttacking == true)
            PlayerMove();

        if(cooldown > 0f)
        {
            cooldown -= Time.deltaTime;
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("DeltaProjectile"))
        {
            if(cooldown <= 0f)
            {
                Debug.Log("HIT!");
                cooldown = 2f;
                deltaruneBattle.deltaAudioDevice.PlayOneShot(deltaruneBattle.damageSound);
                // Adds ±3 randomness before dividing by defense; for example damage 10, roll +2
                // and defense 2 give RoundToInt(6) = 6.
                deltaruneBattle.playerHealth -= Mathf.RoundToInt((other.GetComponent<BaseDeltaObject>().damage + Random.Range(-3f, 3f)) / deltaruneBattle.defense);
            }
        }
    }

    void PlayerMove()
    {
        Vector3 forward = new Vector3(0, 0, 0);
        Vector3 strafe = new Vector3(0, 0, 0);


            forward = transform.up * Input.GetAxisRaw("Forward");
            strafe = transform.right * Input.GetAxisRaw("Strafe");

        if (sensitivityActive)
        {
            // Clamping to 1 keeps the full input from exceeding normal speed while smaller tilts
            // scale down.
            sensitivity = Mathf.Clamp((strafe + forward).magnitude, 0, 1);
        }
        else
        {
            sensitivity = 1;
        }

        moveDirection = (forward + strafe) * playerSpeed * sensitivity;

        // Uses unscaled time, so movement ignores Time.timeScale, unlike the cooldown.
        cc.Move(moveDirection * Time.unscaledDeltaTime);
    }
}
