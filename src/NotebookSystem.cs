/*
 * Adds a notebook icon to the UI. AddNotebook clones originalObject under notebookHandler, hands
 * the clone's Image to the given NotebookScript, and picks the sprite by colour name.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotebookSystem : MonoBehaviour
{
    [Header("Handler & Object")]
    public GameObject notebookHandler;
    public GameObject originalObject;

    [Header("Stats")]
    public int notebookCount;
    public GameObject[] notebookArray;

    [Header("Sprites")]
    public Sprite[] notebookSprites;

    public void AddNotebook(string color, NotebookScript notebookScript)
    {
        Image imgcomp = Instantiate(originalObject, notebookHandler.transform).GetComponent<Image>();
        notebookScript.nbImage = imgcomp;
        // The names are lowercase and map in order to notebookSprites indices 0 to 9. An unknown
        // name leaves the clone with the sprite it was cloned with.
        switch (color)
        {
            case "black":
                imgcomp.sprite = notebookSprites[0];
                break;
            case "blue":
                imgcomp.sprite = notebookSprites[1];
                break;
            case "brown":
                imgcomp.sprite = notebookSprites[2];
                break;
            case "cyan":
                imgcomp.sprite = notebookSprites[3];
                break;
            case "green":
                imgcomp.sprite = notebookSprites[4];
                break;
            case "orange":
                imgcomp.sprite = notebookSprites[5];
                break;
            case "pink":
                imgcomp.sprite = notebookSprites[6];
                break;
            case "red":
                imgcomp.sprite = notebookSprites[7];
                break;
            case "salmon":
                imgcomp.sprite = notebookSprites[8];
                break;
            case "yellow":
                imgcomp.sprite = notebookSprites[9];
                break;
        }
    }
}
