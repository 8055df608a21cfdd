/*
 * Moves a selection heart over a two-column grid with the arrow keys, keeping currentIndex at
 * row*2 + column and no higher than indexLimit. At the top or bottom edge of the ITEM menu, it
 * asks the battle controller to switch item pages. Each frame, the position is rebuilt from the
 * starting position and selectVector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuHeart : MonoBehaviour
{
    public Vector2 selectVector = Vector2.zero;
    public Vector2 selectLimitations = Vector2.zero;
    public int currentIndex;
    public int indexLimit;
    public float optionWidth;
    public float optionHeight;
    private Vector2 originalPosition;

    public DeltaruneBattleController battle;

    // Start is called before the first frame update
    void Start()
    {
        originalPosition = transform.position;
        selectVector = new Vector2(0,0);
    }

    private void OnDisable() {
        // Resetting here makes the heart start on the first option whenever the menu is shown
        // again.
        selectVector = new Vector2(0,0);
        currentIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            if (selectVector.x > 0) {
                selectVector.x -= 1;
                currentIndex--;
            } else {
                // From the left column, Left wraps to the right column only if that option exists.
                // For example, with indexLimit 4 at index 4, the heart stays put.
                if (currentIndex + 1 <= indexLimit) {
                    selectVector.x += 1;
                    currentIndex++;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            if (selectVector.x < 1 && currentIndex + 1 <= indexLimit) {
                selectVector.x += 1;
                currentIndex++;
            } else {
                if (currentIndex + 1 <= indexLimit) {
                    selectVector.x -= 1;
                    currentIndex--;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            if (selectVector.y > 0) {
                selectVector.y -= 1;
                currentIndex -= 2;
            } else {
                if (battle.currentItemPage == 1 && battle.currentMenu == DeltaruneBattleController.Menu.ITEM) {
                    Debug.Log("back to 0");
                    battle.MenuHeartPageTravel(0);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            // Rows run from 0 to 2. Down moves two indices only if that option exists; otherwise,
            // on item page 0, it turns to page 1.
            if (selectVector.y < 2 && currentIndex + 2 <= indexLimit) {
                selectVector.y += 1;
                currentIndex += 2;
            } else {
                if (battle.currentItemPage == 0 && battle.currentMenu == DeltaruneBattleController.Menu.ITEM) {
                    Debug.Log("to 1 i go");
                    battle.MenuHeartPageTravel(1);
                }
            }
        }

        // Rows step down the screen, hence the negative height.
        transform.position = (originalPosition + new Vector2(selectVector.x * optionWidth, selectVector.y * -optionHeight));
    }
}
