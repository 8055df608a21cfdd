/*
 * Serializable camera options: three flags switch zoom, follow and virtual-camera use, and ShowIf
 * hides each related field in the inspector unless its flag is on.
 */
using Cinemachine;
using NaughtyAttributes;
using UnityEngine;

[System.Serializable]
public class CameraSettings
{
 
    [Header("Zoom")]
    public bool doZoom = false;
    [Header("Follow")]
    public bool doFollow = false;
    [Header("Misc")]
    public bool followsVirtualCamera = false;

    [ShowIf("doFollow")]
    public Transform target;
    [ShowIf("followsVirtualCamera")] 
    public CinemachineVirtualCamera virtualCamera;
    [ShowIf("doZoom")] 
    public float zoomSpeed = 5f, targetZoom = 5f;
    [ShowIf("doFollow")]
    public float followSpeed = 5f;
    [ShowIf("doFollow")]
    public Vector3 followAxis = new(1, 1, 0);

    /// <summary>
    /// targetZoom, followSpeed, followsVirtualCamera and virtualCamera keep their field defaults
    /// here, and followAxis Z defaults to 1 rather than the 0 of the (1, 1, 0) initializer.
    /// </summary>
    public CameraSettings(bool doZoom = false, float zoomSpeed = 5f, bool doFollow = false, Transform followTarget = null, float followAxisX = 1, float followAxisY = 1, float followAxisZ = 1)
    {
        this.doZoom = doZoom;
        this.zoomSpeed = zoomSpeed;
        this.doFollow = doFollow;
        this.target = followTarget;
        followAxis = new Vector3(followAxisX, followAxisY, followAxisZ);
    }
}
