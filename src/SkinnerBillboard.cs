/*
 * Keeps a sprite facing along the main camera's view each late frame with a random shake, and also
 * runs in the editor because of ExecuteAlways. It does nothing while timeScale is zero or below,
 * so the shake stops when the game is paused.
 */
using UnityEngine;

[ExecuteAlways]
public class SkinnerBillboard : MonoBehaviour
{
    private Camera m_Camera;

    private void Start()
    {
        m_Camera = Camera.main;
    }
 
    private void LateUpdate()
    {
        if (Time.timeScale <= 0)
        {
            return;
        }

        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }

        if (m_Camera == null)
        {
            return;
        }

        Quaternion rot = m_Camera.transform.rotation;

        transform.LookAt(transform.position + (rot * Vector3.forward));
        // The integer ranges exclude their upper bound: pitch gets 0–25 degrees and yaw −25–25
        // degrees, redrawn every frame.
        transform.rotation *= Quaternion.Euler(Random.Range(0, 26), Random.Range(-25, 26), 0);
    }
}
