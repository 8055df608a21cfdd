using UnityEngine;

/// <summary>
/// Records the local position at Awake so subclasses have their starting spot.
/// </summary>
public class NPCBase : MonoBehaviour
{
    public Vector3 ogPosition;
    // Start is called before the first frame update
    void Awake()
    {
        ogPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
