// Stand-in for Cinemachine's CinemachineVirtualCamera (Cinemachine package, not available here): it keeps its
// Priority; nothing is rendered. Cinemachine.Utility is imported by a script but nothing in it is used.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;
    }
}

namespace Cinemachine.Utility
{
    // a namespace exists in another assembly only through a type in it
    internal static class NamespaceMarker { }
}
