// Stand-in for Cinemachine's CinemachineVirtualCamera and CinemachineBrain (Cinemachine package, not available here): a
// virtual camera keeps its Priority, the brain moves the main camera to the live one; nothing is rendered.
// Cinemachine.Utility is imported by a script but nothing in it is used.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;
    }

    // on the main camera: the live virtual camera, the highest Priority above the camera's own view (10), places the
    // camera; when none is live the camera goes back where its own view holds it
    public class CinemachineBrain : MonoBehaviour
    {
        Transform held;
        Vector3 localPosition;
        Quaternion localRotation;

        void LateUpdate()
        {
            CinemachineVirtualCamera live = null;
            foreach (var v in FindObjectsOfType<CinemachineVirtualCamera>())
                if (v.isActiveAndEnabled && v.Priority > 10 && (live == null || v.Priority >= live.Priority)) live = v;
            if (live != null)
            {
                if (held == null) { held = transform; localPosition = held.localPosition; localRotation = held.localRotation; }
                held.position = live.transform.position;
                held.rotation = live.transform.rotation;
            }
            else if (held != null)
            {
                held.localPosition = localPosition;
                held.localRotation = localRotation;
                held = null;
            }
        }
    }
}

namespace Cinemachine.Utility
{
    // a namespace exists in another assembly only through a type in it
    internal static class NamespaceMarker { }
}
