/*
 * Shows an on-screen arrow that points from a fixed spot near the bottom of the screen toward a
 * world target. Once the main camera comes within zDistance of that target, the arrow is swapped
 * for a home icon. SetReturnHomeMarker and SetMarkerTo switch the whole marker object on and off.
 * That switch also binds the marker in the Ioc container while it is enabled and unbinds it when
 * it is disabled. LateUpdate does its work only while the marker is active, and it resolves the
 * camera from the PlayerController on each frame.
 */
using _Project.Scripts.GamePlay;
using _Project.Scripts.GamePlay.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ReturnHomeMarker : MonoBehaviour
{
    public RectTransform homeIcon;
    public RectTransform arrow;
    [SerializeField] public Transform target;
    [SerializeField] public float zDistance;
    private Camera mainCamera;
    private bool isActive;
    private Image home;
    public UnityEvent onReachedHome = new UnityEvent();
    public UnityEvent<bool> onTargetStateChanged = new UnityEvent<bool>();
    
    private void Awake()
    {
        // Caches the icon's Image for SetHomeIcon and starts with both arrow and icon hidden;
        // LateUpdate decides which one to show.
        home = homeIcon.GetComponent<Image>();
        arrow.gameObject.SetActive(false);
        homeIcon.gameObject.SetActive(false);
    }

    public void SetHomeIcon(Sprite sprite)
    {
        home.sprite = sprite;
    }
    
    // Bound while active, so it is bound again each time the marker is shown.
    private void OnEnable()
    {
        Ioc.BindToInstance(this);
    }

    private void OnDisable()
    {
        Ioc.Unbind<ReturnHomeMarker>();
    }

    public void SetMarkerTo(bool isEnabled)
    {
        // Calling again with the value already held does nothing.
        if (isActive == isEnabled) return;
        isActive = isEnabled;
        gameObject.SetActive(isActive);
    }

    // Shows or hides the marker and tells listeners when it gains or loses its target.
    public void SetReturnHomeMarker(bool enable)
    {
        if (isActive == enable) return;
        SetMarkerTo(enable);
        onTargetStateChanged.Invoke(enable);
    }

    private void LateUpdate()
    {
        if (!isActive) return;
        mainCamera = Ioc.Resolve<PlayerController>().MainCamera;
        Vector3 direction = target.position - mainCamera.transform.position;
        // Only the horizontal offset is tested, so a camera directly above or below the target
        // gives a zero vector and takes the else branch.
        direction.y = 0;
        if (direction != Vector3.zero)
        {
            direction.Normalize();
            float dist = Vector3.Distance(target.position, mainCamera.transform.position);
            // The swap to the home icon and the onReachedHome call happen only on a frame where
            // the arrow is still showing.
            if (dist <= zDistance && arrow.gameObject.activeInHierarchy)
            {
                arrow.gameObject.SetActive(false);
                homeIcon.gameObject.SetActive(true);
                onReachedHome.Invoke();
                return;
            }
            // The marker is pinned at half the screen width and 12% of its height; on a 1080x1920
            // screen that is (540, 230.4).
            var screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.12f, 0.0f);
            RectTransform rc = transform.GetComponent<RectTransform>();
            var canvasWidth = rc.rect.width;
            var canvasHeight = rc.rect.height;

            Vector3 screenPosition = mainCamera.WorldToScreenPoint(target.position);
            screenPosition.x = Mathf.Clamp(screenPosition.x, 0, canvasWidth);
            screenPosition.y = Mathf.Clamp(screenPosition.y, 0, canvasHeight);
            rc.position = screenCenter;
            if (!arrow.gameObject.activeInHierarchy)
            {
                arrow.gameObject.SetActive(true);
                homeIcon.gameObject.SetActive(false);
            }
            // Angle from straight up to the clamped target point, counter-clockwise positive; a
            // target due right of the pin gives -90, which is mapped to 270 so the z rotation
            // stays between 0 and 360.
            var signedAngle = Vector2.SignedAngle(Vector2.up, new Vector2(screenPosition.x - screenCenter.x, screenPosition.y - screenCenter.y));
            if (signedAngle < 0f)
            {
                signedAngle += 360f;
            }
            
            arrow.localEulerAngles = new Vector3(0f, 0.0f, signedAngle);
        }
        else
        {
            // With no horizontal offset, the visibility of the arrow and of the icon is flipped on
            // each such frame.
            arrow.gameObject.SetActive(!arrow.gameObject.activeInHierarchy);
            homeIcon.gameObject.SetActive(!homeIcon.gameObject.activeInHierarchy);
        }
    }
}
