using UnityEngine;
using UnityEngine.UI;

// A notebook in the school: clicking it within reach collects it and, unless micro-games are off,
// opens the learning (micro-game) screen.
public class NotebookScript : Interactable
{
    public string color;
    public Image nbImage;

    public override void OnInteract()
    {
        GameControllerScript gc = player.gc;
        gameObject.SetActive(false);
        gc.CollectNotebook(color, this);
        if (!gc.disableMicrogames)
        {
            WarioWareScreen screen = Instantiate(gc.learningScreen);
            screen.gc = gc;
            screen.baldiScript = gc.baldiScrpt;
            screen.playerPosition = player.transform.position;
        }
    }
}
