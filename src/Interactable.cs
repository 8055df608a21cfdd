using UnityEngine;

public class Interactable : MonoBehaviour
{
    public PlayerScript player;

    [SerializeField] protected bool canInteract = true;
    protected Camera cam;

    protected virtual void Awake()
    {
        player = FindAnyObjectByType<PlayerScript>();
        cam = Camera.main;
    }

    public virtual void Update()
    {
        if (!canInteract)
        {
            return;
        }
        RaycastHit hit;
        // Only a left click whose centre-screen ray hits this exact transform within the player's
        // reach counts.
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(this.cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)), out hit, player.itemReach) && hit.collider.transform == transform)
        {
            OnInteract();
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        OnTouch(other);
    }

    public virtual void OnTouch(Collider other)
    {
        //Event is called when the player touches the object
    }

    public virtual void OnInteract()
    {
        //Event is called when player looks at the interactive object and clicks
    }
}
