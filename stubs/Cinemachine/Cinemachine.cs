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
        bool holding;
        Vector3 localPosition;
        Quaternion localRotation;

        void LateUpdate()
        {
            CinemachineVirtualCamera live = null;
            foreach (var v in FindObjectsOfType<CinemachineVirtualCamera>())
                if (v.isActiveAndEnabled && v.Priority > 10 && (live == null || v.Priority >= live.Priority)) live = v;
            if (live != null)
            {
                if (!holding) { holding = true; localPosition = transform.localPosition; localRotation = transform.localRotation; }
                transform.position = live.transform.position;
                transform.rotation = live.transform.rotation;
            }
            else if (holding)
            {
                transform.localPosition = localPosition;
                transform.localRotation = localRotation;
                holding = false;
            }
        }
    }
}

namespace Cinemachine.Utility
{
    // a namespace exists in another assembly only through a type in it
    internal static class NamespaceMarker { }
}
