/*
 * Mud patch that lies flat at a random yaw, fades out and destroys itself after timeUntilDespawn
 * seconds.
 */
using UnityEngine;

public class MudScript : MonoBehaviour
{
    public float timeUntilDespawn = 20;
    public SpriteRenderer mudSprite;
    void Start()
    {
        mudSprite.transform.rotation = Quaternion.Euler(new Vector3(90, UnityEngine.Random.Range(-180, 180)));
    }

    void Update()
    {
        if (timeUntilDespawn > 0)
        {
            timeUntilDespawn -= Time.deltaTime;
            // Alpha is the remaining time over 30. Starting from 20 the patch begins at about 0.67
            // opacity and fades to 0.
            mudSprite.color = new Color(1, 1, 1, timeUntilDespawn / 30);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
