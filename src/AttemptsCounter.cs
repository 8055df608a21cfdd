/*
 * On enable, snaps the element to anchored position (10, 0). AttemptsRise then tweens it up to 1.5
 * times its height over one second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AttemptsCounter : MonoBehaviour
{
    RectTransform rect;
    Vector3 origin;
    private void OnEnable() {
        rect = GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(10, 0);
        origin = rect.anchoredPosition;
    }

    public void AttemptsRise() {
        rect.DOAnchorPosY(rect.sizeDelta.y * 1.5f,1);
    }
}
