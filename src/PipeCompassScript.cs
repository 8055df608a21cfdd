/*
 * Points a UI arrow toward the nearest active pipe that is not the base pipe. Every updateInterval
 * seconds it searches all pipes and turns the flat direction to that pipe into an angle relative
 * to the player's facing. It then picks one of numDirections sprites for that angle. When no such
 * pipe exists, it sets the image alpha to hiddenAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class PipeCompassScript : MonoBehaviour
{
    [Header("Compass Settings")]
    public int numDirections = 8;
    public float updateInterval = 0.1f;
    public Image compassSprite;
    public Sprite[] directionSprites;
    
    [Header("References")]
    public Transform playerTransform;
    
    [Header("Visual")]
    public float visibleAlpha = 1f;
    public float hiddenAlpha = 0f;
    
    private PipeScript nearestPipe = null;
    private float updateTimer = 0f;

    void Start()
    {
        // Falls back to the scene's PlayerScript and this object's Image when the inspector leaves
        // them empty.
        if (playerTransform == null)
        {
            PlayerScript player = FindObjectOfType<PlayerScript>();
            if (player != null)
            {
                playerTransform = player.transform;
            }
        }
        
        if (compassSprite == null)
        {
            compassSprite = GetComponent<Image>();
        }
        
        UpdateCompass();
    }

    void Update()
    {
        updateTimer += Time.deltaTime;
        // Resetting to 0 instead of subtracting drops the overshoot, so updates come at most once
        // per interval.
        if (updateTimer >= updateInterval)
        {
            updateTimer = 0f;
            UpdateCompass();
        }
    }

    void UpdateCompass()
    {
        nearestPipe = GetNearestPipe();
        
        if (nearestPipe != null && nearestPipe.active)
        {
            Color color = compassSprite.color;
            color.a = visibleAlpha;
            compassSprite.color = color;
            
            Vector3 direction = nearestPipe.transform.position - playerTransform.position;
            direction.y = 0f;
            
            // Atan2(x, z) measures from +z toward +x, matching Unity's yaw direction. Subtracting
            // the player's yaw therefore gives 0 for a pipe straight ahead.
            float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            
            angle -= playerTransform.eulerAngles.y;
            
            // Atan2 gives -180..180 and the yaw 0..360, so the difference can reach -540: wrap until it is positive.
            while (angle < 0) angle += 360f;
            
            int spriteIndex = GetSpriteIndexFromAng(angle);
            
            // If directionSprites is shorter than numDirections, the previous sprite stays in
            // place for the missing indices.
            if (spriteIndex < directionSprites.Length)
            {
                compassSprite.sprite = directionSprites[spriteIndex];
            }
        }
        else
        {
            Color color = compassSprite.color;
            color.a = hiddenAlpha;
            compassSprite.color = color;
        }
    }

    PipeScript GetNearestPipe()
    {
        // Scans every PipeScript on each update. The strict < keeps the first pipe found among
        // equal distances, and null is returned when no pipe qualifies.
        PipeScript[] allPipes = FindObjectsOfType<PipeScript>();
        
        PipeScript nearest = null;
        float nearestDist = float.PositiveInfinity;
        
        foreach (PipeScript pipe in allPipes)
        {
            if (pipe.active && !pipe.isBasePipe)
            {
                float distance = Vector3.Distance(playerTransform.position, pipe.transform.position);
                if (distance < nearestDist)
                {
                    nearestDist = distance;
                    nearest = pipe;
                }
            }
        }
        
        return nearest;
    }

    int GetSpriteIndexFromAng(float angle)
    {
        float angleIncrement = 360f / numDirections;
        
        // Shifting by half a sector centres sector 0 on straight ahead. With 8 directions each
        // sector is 45 degrees, so 350 becomes 372.5 and wraps to 12.5, giving index 0, while 100
        // becomes 122.5, giving index 2.
        angle += angleIncrement / 2f;
        if (angle >= 360f) angle -= 360f;
        
        return Mathf.Clamp(Mathf.FloorToInt(angle / angleIncrement), 0, numDirections - 1);
    }
}
