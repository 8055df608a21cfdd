/*
 * Each frame, reads the screen size and, when autoScale is set, picks a canvas scale factor of 1,
 * 2 or 3 from resolution thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoGUIScaler : MonoBehaviour
{
    public Vector2 screenResolution;
    public CanvasScaler scaler;
    public HandMovement hand;
    public float currentScale;
    public bool autoScale;

    // Start is called before the first frame update
    void Start()
    {
        GetScreenSize();
    }

    // Update is called once per frame
    void Update()
    {
        GetScreenSize();

        // For example, 1600x900 fails the first two checks and gets 3. Screens larger than
        // 1920x1080 in either dimension keep whatever factor they already had.
        if (autoScale) {
            if(screenResolution.x <= 640 && screenResolution.y <= 360) {
                scaler.scaleFactor = 1;
            } else if(screenResolution.x <= 1280 && screenResolution.y <= 720) {
                scaler.scaleFactor = 2;
            } else if(screenResolution.x <= 1920 && screenResolution.y <= 1080) {
                scaler.scaleFactor = 3;
            }
        }
    }

    private void GetScreenSize() {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        screenResolution = new Vector2(screenWidth, screenHeight);
        currentScale = scaler.scaleFactor;
    }
}
