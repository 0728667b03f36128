using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    [SerializeField] private Camera defaultCamera;
    [SerializeField] private Camera zoomInCamera;

    private void Awake()
    {
        Instance = this;
    }

    // Makes the zoom-in camera the one that renders, and the current camera for everyone else.
    public void SetZoomInPriority()
    {
        if (zoomInCamera == null) return;

        if (defaultCamera != null)
            defaultCamera.gameObject.SetActive(false);
        zoomInCamera.gameObject.SetActive(true);

        if (CameraManager.Instance != null)
            CameraManager.Instance.CurrentCamera = zoomInCamera;
    }
}
