/*
 * Adds one exit icon per call by cloning originalObject under exitHandler and picking its sprite
 * from the given compass direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitSystem : MonoBehaviour
{
    [Header("Handler & Object")]
    public GameObject exitHandler;
    public GameObject originalObject;
    [Header("Stats")]
    public int exitCount = 0;
    public GameObject[] exitArray;
    [Header("Sprites")]
    public Sprite[] exitSprites;

    public void AddExit(string direction)
    {
        Image image = Instantiate(originalObject, exitHandler.transform).GetComponent<Image>();

        // Sprites are indexed as south 0, east 1, west 2, north 3. Any other string leaves the
        // clone's original sprite. exitCount and exitArray are not updated here.
        switch (direction)
        {
            case "south":
                image.sprite = exitSprites[0];
                break;
            
            case "east":
                image.sprite = exitSprites[1];
                break;
            
            case "west":
                image.sprite = exitSprites[2];
                break;
            
            case "north":
                image.sprite = exitSprites[3];
                break;
        }
    }
}
