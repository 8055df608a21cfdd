using UnityEngine;

public class BaseDeltaObject : MonoBehaviour
{
    /// <summary>
    /// Base damage before the soul's random spread and division by defense.
    /// </summary>
    public float damage;
    public DeltaObjectType objectType;
    public enum DeltaObjectType
    {
        Normal,
        Blue,
        Orange
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
