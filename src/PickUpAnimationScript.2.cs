using UnityEngine;

/// <summary>
/// Bobs the object up and down around a local height of 1.
/// </summary>
public class PickUpAnimationScript : MonoBehaviour
{
    private float animTimer;
    Transform itemPosition;

    // Start is called before the first frame update
    void Start()
    {
        itemPosition = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        animTimer += Time.deltaTime * 4f;
        // The timer wraps at 2π, which is one full sine cycle, so the bob repeats without a jump.
        if (animTimer > 6.2831855f)  animTimer = 0f;

        // The height moves between about 0.67 and 1.33.
        itemPosition.localPosition = new Vector3(0f, Mathf.Sin(animTimer) / 3f + 1f, 0f);
    }
}
