using System.Collections;
using Taldi.JSON;
using UnityEngine;
using UnityEngine.UI;

// The player ("Player", tag "Player", with a CharacterController): walks and runs on stamina, looks
// with the mouse, holds health and shield for HealthSystem, and runs down the item effects.
public class PlayerScript : MonoBehaviour
{
    [Header("References")]
    public GameControllerScript gc;
    public HealthSystem healthSystem;
    public ItemManager itemManager;
    public HandMovement doomHand;
    public Camera cam;
    public MudEffect mudEffect;
    public Slider repelSlider;
    CharacterController cc;

    [Header("Health")]
    public int health = 20;
    public int maxHealth = 20;
    public int shield;
    public int maxShield = 20;
    // Health before the current burst of hits (light hearts); -1 when none.
    public int ghostHealth = -1;
    public bool hardcore;
    public int heartTanks;

    [Header("Movement")]
    public float walkSpeed = 15f;
    public float runSpeed = 24f;
    public float baseWalk = 15f;
    public float baseRun = 24f;
    public float speedMultiplier = 1f;
    public float stamina = 100f;
    public float maxStamina = 100f;
    // Stamina lost per second of running and won back per second otherwise.
    public float staminaRate = 10f;
    public float mouseSensitivity = 2f;
    public bool infStamina;
    public bool permaSprint;
    public Vector3 moveDirection;
    public float itemReach = 10f;

    [Header("States")]
    public bool inObjectasks;
    public bool gameOver;
    public bool hugging;
    public bool holdingProjectile;
    public bool canSpoop = true;
    // A rule being broken ("running", "drink") for guilt more seconds; the principal catches it.
    public string guiltType;
    public float guilt;

    [Header("Item effects")]
    public float uberTimer;
    public bool ubered;
    public bool bootsActive;
    public float bootsTimer;
    public bool mrBeasted;
    public float mrBeastTimer;
    public bool wearingRepel;
    public float repelTimer;

    void Start()
    {
        cc = GetComponent<CharacterController>();
        // The saved options: the sensitivity scales the mouse turn and the camera takes the field of view.
        OptionsData options = JSONData<OptionsData>.Current;
        mouseSensitivity *= options.sensitivity;
        cam.fieldOfView = options.fov;
    }

    void Update()
    {
        RunDownTimers();
        // Health may exceed maxHealth only by the heart tanks.
        if (health > maxHealth + heartTanks * 2)
        {
            health = maxHealth + heartTanks * 2;
        }
        if (health <= 0 && !gameOver)
        {
            gc.GameOver();
        }
        if (gc.gamePaused || gc.learningActive || gc.inShop || inObjectasks)
        {
            moveDirection = Vector3.zero;
            return;
        }
        transform.Rotate(Vector3.up, Input.GetAxis("Mouse X") * mouseSensitivity);
        ClickWorld();

        Vector3 input = transform.forward * Input.GetAxisRaw("Forward") + transform.right * Input.GetAxisRaw("Strafe");
        if (input.magnitude > 1f)
        {
            input.Normalize();
        }
        bool running = (permaSprint || Input.GetKey(KeyCode.LeftShift)) && stamina > 0f && input.magnitude > 0f;
        if (running)
        {
            if (!infStamina)
            {
                stamina = Mathf.Max(0f, stamina - staminaRate * Time.deltaTime);
            }
            ResetGuilt("running", 0.1f);
        }
        // Stamina comes back only while standing still, so an empty bar cannot flicker into running.
        else if (stamina < maxStamina && input.magnitude == 0f)
        {
            stamina = Mathf.Min(maxStamina, stamina + staminaRate * Time.deltaTime);
        }
        moveDirection = input * (running ? runSpeed : walkSpeed) * speedMultiplier;
        cc.Move(moveDirection * Time.deltaTime);
    }

    void RunDownTimers()
    {
        float dt = Time.deltaTime;
        if (uberTimer > 0f)
        {
            uberTimer -= dt;
            if (uberTimer <= 0f)
            {
                ubered = false;
            }
        }
        if (bootsActive)
        {
            bootsTimer -= dt;
            bootsActive = bootsTimer > 0f;
        }
        if (mrBeasted)
        {
            mrBeastTimer -= dt;
            mrBeasted = mrBeastTimer > 0f;
        }
        if (wearingRepel)
        {
            repelTimer -= dt;
            repelSlider.value = repelTimer / 30f;
            wearingRepel = repelTimer > 0f;
            repelSlider.gameObject.SetActive(wearingRepel);
        }
        if (guilt > 0f)
        {
            guilt -= dt;
        }
    }

    // A left click (cursor locked) on what the crosshair meets within itemReach: the tent opens the shop, a pickup
    // goes into the hotbar and a fountain gives its item while water lasts (a full hotbar leaves both).
    void ClickWorld()
    {
        if (!gc.mouseLocked || !Input.GetMouseButtonDown(0) || !Physics.Raycast(cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)), out RaycastHit hit, itemReach))
        {
            return;
        }
        TentScript tent = hit.collider.GetComponent<TentScript>();
        PickupScript pickup = hit.collider.GetComponent<PickupScript>();
        WaterFountainScript fountain = hit.collider.GetComponent<WaterFountainScript>();
        if (tent != null)
        {
            tent.OpenShop();
        }
        else if (pickup != null && !itemManager.CheckInventoryFull())
        {
            itemManager.CollectItem(pickup.itemNameID, true, pickup.item);
            Destroy(pickup.gameObject);
        }
        else if (fountain != null && fountain.water > 0 && !itemManager.CheckInventoryFull())
        {
            fountain.water--;
            itemManager.CollectItem(fountain.itemNameID, true, fountain.item);
        }
    }

    // Exits the player walks into.
    void OnTriggerEnter(Collider other)
    {
        gc.ReachExit(other.transform);
    }

    public void DamagePlayer(int amount, bool ignoreShield = false)
    {
        healthSystem.Damage(amount, ignoreShield);
    }

    public void HealPlayer(int amount, bool shield = false, bool countTowardsSubTanks = true)
    {
        healthSystem.Heal(amount, shield, countTowardsSubTanks);
    }

    // Sets the speed multiplier (not cumulative): 2 doubles the speed, 1 is normal.
    public void MultPlayerSpeed(float multiplier)
    {
        speedMultiplier = multiplier;
    }

    // Sets the speed multiplier to 1 / divisor: 2 halves the speed, 1 is normal.
    public void DividePlayerSpeed(float divisor)
    {
        speedMultiplier = 1f / divisor;
    }

    public void ResetGuilt(string type, float time)
    {
        if (time >= guilt)
        {
            guiltType = type;
            guilt = time;
        }
    }

    // Boots: mud does not slow the player for 15 s.
    public void ActivateBoots()
    {
        bootsActive = true;
        bootsTimer = 15f;
    }

    // The controller is off for a frame so the move is not undone.
    public IEnumerator Teleport(Transform target)
    {
        cc.enabled = false;
        transform.position = target.position;
        yield return null;
        cc.enabled = true;
    }
}
