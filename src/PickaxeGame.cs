using UnityEngine;
/// <summary>
/// Has no behaviour and does not derive from MicroGameBase.
/// </summary>
public class PickaxeGame : MonoBehaviour
{
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
