/*
 * Controls a privacy policy canvas: on Start and on each open it activates either the test or the
 * release popup according to isRelease, and opening or closing switches the canvas along with the
 * public isOpen flag that GDPRService reads. Two button handlers open the policy and terms
 * addresses in the system browser.
 */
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
        SelectCorrectPopup();
        // The canvas starts hidden unless isOpen was set true in the inspector.
        canvas.SetActive(isOpen);
    }

    private void SelectCorrectPopup()
    {
        // Exactly one of the two popups is active after this call.
        testPopup.SetActive(!isRelease);
        releasePopup.SetActive(isRelease);
    }

    public void OpenPrivacyPolicyPopUP()
    {
        SelectCorrectPopup();
        canvas.SetActive(true);
        isOpen = true;
    }

    private void OnValidate()
    {
    }

    public void ClosePrivacyPolicyPopUP()
    {
        canvas.SetActive(false);
        isOpen = false;
    }

    public void GOTOPrivacyPolicyLink()
    {
        Application.OpenURL(PRIVACY_POLICY);
    }

    public void GoToTermsOfService()
    {
        Application.OpenURL(TERMS_OF_SERVICE);
    }
}
