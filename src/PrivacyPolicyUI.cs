using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{
    [SerializeField]
    private GameObject canvas;

    [SerializeField]
    private Image panel;

    [SerializeField]
    private RectTransform privacyPolicyPopup;

    [SerializeField]
    private bool isRelease;

    [SerializeField]
    private GameObject testPopup;

    [SerializeField]
    private GameObject releasePopup;

    public bool isOpen = false;

    public const string PRIVACY_POLICY = "https://studio.example/privacy.html";
    public const string TERMS_OF_SERVICE = "https://studio.example/privacy.html";

    void Start()
    {
    }

    private void SelectCorrectPopup()
    {
    }

    public void OpenPrivacyPolicyPopUP()
    {
    }

    private void OnValidate()
    {
    }

    public void ClosePrivacyPolicyPopUP()
    {
    }

    public void GOTOPrivacyPolicyLink()
    {
    }

    public void GoToTermsOfService()
    {
    }
}
