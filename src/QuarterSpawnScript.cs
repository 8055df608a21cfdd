using UnityEngine;

public class QuarterSpawnScript : MonoBehaviour
{
    public AILocationSelectorScript wanderer;
    public Transform location;

    // Start is called before the first frame update
    void Start()
    {
        wanderer.QuarterExclusive();
        // Sits 4 units above the location, not on it.
        transform.position = location.position + Vector3.up * 4;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
