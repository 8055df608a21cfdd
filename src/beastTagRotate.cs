using UnityEngine;
using UnityEngine.UI;

public class beastTagRotate : MonoBehaviour
{
    private Image img;
    public Quaternion rotation;
    public Sprite[] beastTagSprites;
    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Spins at 180 degrees per second, one turn every two seconds.
        transform.Rotate(Vector3.up, 180* Time.deltaTime);
        rotation = transform.rotation;
        // Back sprite shows between 90 and 270 degrees; past 270 the second check sets the front
        // again. Needs at least two sprites.
        if (transform.rotation.eulerAngles.y > 90) {
            img.sprite = beastTagSprites[1];
        }
        if (transform.rotation.eulerAngles.y > 270) {
            img.sprite = beastTagSprites[0];
        }
    }
}
