/*
 * Opens the privacy policy popup once, when the MAX SDK reports it has initialised, and exposes a
 * static Instance plus whether that popup is open.
 */
using UnityEngine;

public class GDPRService : MonoBehaviour
{
    public static GDPRService Instance;
    public static string PRIVACY_POLICY = "https://studio.example/privacy.html";

    [SerializeField] private PrivacyPolicyUI privacyPolicyUI;
    private bool isConsentDialogShown = false;

    private void Awake()
    {
        Instance = this;
    }

    public bool IsShown()
    {
        return privacyPolicyUI.isOpen;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // Subscribing here and removing in OnDisable ties the handler to the object's active
        // lifetime.
        MaxSdkCallbacks.OnSdkInitializedEvent += OnMaxSdkInitialised;
    }

    void OnDisable()
    {
        MaxSdkCallbacks.OnSdkInitializedEvent -= OnMaxSdkInitialised;
    }

    private void OnMaxSdkInitialised(MaxSdkBase.SdkConfiguration sdkConfiguration)
    {
        CheckToOpen();
    }

    private void CheckToOpen()
    {
        // The flag allows one automatic open per component, even if initialisation is reported
        // again.
        if (isConsentDialogShown) return;
        isConsentDialogShown = true;
        privacyPolicyUI.OpenPrivacyPolicyPopUP();
    }
}
