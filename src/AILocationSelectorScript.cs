using UnityEngine;

// Moves its own transform onto a picked point; the NPCs then walk to it (their wanderTarget is this
// transform).
public class AILocationSelectorScript : MonoBehaviour
{
    public Transform[] newLocation;
    public Transform[] hallwayLocation;
    public Transform[] quarterLocation;

    public void GetNewTarget()
    {
        transform.position = newLocation[Random.Range(0, newLocation.Length)].position;
    }

    public void GetNewTargetHallway()
    {
        transform.position = hallwayLocation[Random.Range(0, hallwayLocation.Length)].position;
    }

    public void QuarterExclusive()
    {
        transform.position = quarterLocation[Random.Range(0, quarterLocation.Length)].position;
    }

    // The wander point furthest from the given transform.
    public void FindFurthestTarget(Transform from)
    {
        Transform furthest = newLocation[0];
        foreach (Transform location in newLocation)
        {
            if (Vector3.Distance(location.position, from.position) > Vector3.Distance(furthest.position, from.position))
            {
                furthest = location;
            }
        }
        transform.position = furthest.position;
    }
}
