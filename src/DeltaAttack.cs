using UnityEngine;
using DeltaManager;

/// <summary>
/// Shared state for enemy attacks. Subclasses count attackDuration down in seconds.
/// </summary>
public class DeltaAttack : MonoBehaviour
{
    public float attackDuration;
    public DeltaruneBattleController battleParent;
    public Soul soulMode;
    public Vector3 startingPos;
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
