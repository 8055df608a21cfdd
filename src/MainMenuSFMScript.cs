/*
 * Scrolls this menu object left at a frame-rate-independent pace, ignoring pauses, and wraps it
 * back to the right.
 */
using UnityEngine;

public class MainMenuSFMScript : MonoBehaviour
{
    private void Update()
    {
        transform.Translate(-1 * Time.unscaledDeltaTime / Time.fixedUnscaledDeltaTime, 0, 0);

        if (transform.localPosition.x <= -538)
        {
			transform.localPosition = new Vector3(540, -198.6667f);
        }

	}
}
