/*
 * Turns the object each late frame so it faces the same way as the main camera. It can keep only
 * the camera's turn about the vertical axis, and can add a half turn afterwards.
 */
using UnityEngine;

public class RealBillboard : MonoBehaviour
{
    private Camera m_Camera;
    public bool flip = true;
    public bool rotateRollOnly;

    private void Start()
    {
        m_Camera = Camera.main;
    }
 
    private void LateUpdate()
    {
        // Camera.main is looked up again while it is null, so a camera that appears after Start is
        // still picked up.
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }

        if (m_Camera == null)
        {
            return;
        }

        Quaternion rot = m_Camera.transform.rotation;
        if (rotateRollOnly)
        {
            // With x and z zeroed, rotating forward gives a vector with no vertical part, so the
            // object follows the camera's yaw but stays upright.
            rot.x = 0;
            rot.z = 0;
        }
        transform.LookAt(transform.position + (rot * Vector3.forward));

        if (flip)
        {
            transform.rotation *= Quaternion.Euler(0, 180, 0);
        }
    }
}
