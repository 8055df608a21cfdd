/*
 * Runs a rare one-time appearance. Each OnTrigger call has a 1 in 150 chance to show the figure.
 * Five seconds later it switches to the default sprite material with the shaking billboard
 * enabled, then slides along local x until it leaves and the whole object is turned off.
 */
using UnityEngine;

public class SkinnerCameo : MonoBehaviour {
    [SerializeField] private PlayerScript player;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private GameObject skinner;
    [SerializeField] private Material spritesDefault;
    [SerializeField] private SkinnerBillboard skinnerBillboard;

    /// <summary>
    /// Starts at infinity, so Update returns early until OnTrigger sets a real deadline.
    /// </summary>
    private float patience = Mathf.Infinity;

    private bool ranAway = false;
    private bool triggered = false;

    public void OnTrigger() {
        if (triggered) {
            return;
        }

        // Range(0, 150) gives 0–149, and exactly one of those values passes.
        if (Random.Range(0, 150) != 100) { // 1 in 150 chance to trigger
            return;
        }
        
        triggered = true;
        patience = Time.time + 5;
        skinner.SetActive(true);
    }

    public void Disable() {
        // Before a successful trigger this does nothing, so the cameo can still be rolled later.
        if (!triggered) {
            return;
        }
        
        gameObject.SetActive(false);
    }

    private void Update() {
        if (!triggered || Time.time < patience) {
            return;
        }

        // The material and billboard are switched once, on the first frame after the wait.
        if (!ranAway) {
            spriteRenderer.material = spritesDefault;
            skinnerBillboard.enabled = true;
            ranAway = true;
        }
        
       // This local shadows the component's own transform: it is the figure's transform, not this
       // object's.
       Transform transform = skinner.transform;
       Vector3 pos = transform.localPosition;
       
       // Moves 40 units per second, so starting from x = 0 it reaches 30 in 0.75 seconds and the
       // object is turned off.
       pos.x += Time.deltaTime * 40;

       transform.localPosition = pos;

       if (pos.x >= 30) {
           gameObject.SetActive(false);
       }
    }
}
