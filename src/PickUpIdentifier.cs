using UnityEngine;

/// <summary>
/// Shows the sprite for itemID and removes the pickup on a click.
/// </summary>
public class PickUpIdentifier : MonoBehaviour
{
    public GameControllerScript gc;
    public Transform player;
    public SpriteRenderer spriteRender;
    public int itemID;
    public Sprite[] itemSprites;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        player = GameObject.Find("Player").GetComponent<Transform>();
        spriteRender.sprite = itemSprites[itemID];
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0f)
        {
            RaycastHit hit;
            // The ray goes through the centre of the screen, where the crosshair would be.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            if (Physics.Raycast(ray, out hit))
            {
                // Only the pickup the ray hits is removed, and only while the player is within 10
                // units of it.
                if (hit.transform == transform && Vector3.Distance(player.position, transform.position) <= 10f)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
