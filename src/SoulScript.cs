/*
 * Moves the soul in the Flowey microgame with a CharacterController and takes a single hit. Start
 * sets the speed to twice floweyGame.bpm. Each frame, the Forward and Strafe axes are mapped onto
 * the object's up and right, so "forward" moves vertically. The first trigger contact with a
 * MicroGameObject sets floweyGame.health to 1, plays the damage animation and sound, and sets
 * damaged, which blocks later hits.
 */
using UnityEngine;
using Taldi.JSON;

public class SoulScript : MonoBehaviour
{

    public float playerSpeed;

    public CharacterController cc;

    public Vector3 moveDirection;

    private float sensitivity = 0;

    public bool sensitivityActive = false;

    public bool damaged = false;

    public FloweyGame floweyGame;

    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        if (JSONData<OptionsData>.Current.analogMove)
        {
            sensitivityActive = true;
        }

        playerSpeed = (2f * floweyGame.bpm);
        
    }

    // Update is called once per frame
    void Update()
    {

        PlayerMove();

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("MicroGameObject") && !damaged)
        {
            floweyGame.health = 1;
            animator.SetTrigger("Damage");
            damaged = true;

            floweyGame.sfx.PlayOneShot(floweyGame.damaged);
        }
    }

    void PlayerMove()
    {
        Vector3 inputDir = new Vector3(0f, 0f, 0f);
        Vector3 inputDirRight = new Vector3(0f, 0f, 0f);

        inputDir = transform.up * Input.GetAxisRaw("Forward");
        inputDirRight = transform.right * Input.GetAxisRaw("Strafe");

        if (sensitivityActive)
        {
            // Analog mode scales speed by the input length, clamped to 1. That factor multiplies a
            // vector already scaled by the input, so half-tilt gives 0.5 × 0.5 = 0.25 of full
            // speed.
            sensitivity = Mathf.Clamp((inputDirRight + inputDir).magnitude, 0f, 1f);
        }
        else
        {
            sensitivity = 1f;
        }

        moveDirection = (inputDir + inputDirRight) * playerSpeed * sensitivity;

        // Uses unscaled time, so the soul moves even when Time.timeScale is changed.
        cc.Move(moveDirection * Time.unscaledDeltaTime);
    }
}
