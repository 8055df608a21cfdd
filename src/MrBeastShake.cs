using UnityEngine;

/// <summary>
/// Billboards the object toward the camera each frame, then adds random 0–59 degree pitch and yaw
/// jitter as a shake.
/// </summary>
public class MrBeastShake : MonoBehaviour
{
    Camera m_Camera;
    // Start is called before the first frame update
    void Start()
    {
        m_Camera = Camera.main;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.LookAt(transform.position + (m_Camera.transform.rotation * Vector3.forward));
        transform.rotation *= Quaternion.Euler(Random.Range(0,60), Random.Range(0, 60), 0);
    }
}
