/*
 * Bobs this object up and down on a sine wave driven by the frame count.
 */
using UnityEngine;

public class PickupAnimationScript : MonoBehaviour
{
    private void Start()
    {
        this.itemPosition = base.GetComponent<Transform>();
    }

    private void Update()
    {
        // Moves one degree per frame: y swings between 0.5 and 1.0 and repeats every 360 frames.
        this.itemPosition.localPosition = new Vector3(0f, Mathf.Sin((float)Time.frameCount * 1f * 0.017453292f) / 4f + 0.75f, 0f);
    }

    private Transform itemPosition;
}
