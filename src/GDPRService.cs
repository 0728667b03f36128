using UnityEngine;

public class GDPRService : MonoBehaviour
{
    public static GDPRService Instance;
    public static string PRIVACY_POLICY = "https://studio.example/privacy.html";

    [SerializeField] private PrivacyPolicyUI privacyPolicyUI;
    private bool isConsentDialogShown = false;

    private void Awake()
    {
    }

    public bool IsShown()
    {
        return false;
    }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    private void OnMaxSdkInitialised(MaxSdkBase.SdkConfiguration sdkConfiguration)
    {
    }

    private void CheckToOpen()
    {
    }
}
