using UnityEngine;
using UnityEngine.UI;

public class ScrollingBG : MonoBehaviour
{
    private RawImage img;
    public float xx;
    public float yy;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        // Scales the per-step offset to frame time, so xx and yy are UV shifts per fixed step,
        // e.g. 0.02s frames with 0.01s steps move twice as far.
        float scrollAmount = Time.deltaTime/Time.fixedDeltaTime;
        img.uvRect = new Rect(img.uvRect.position + new Vector2(xx, yy) * scrollAmount, img.uvRect.size);
    }
}
