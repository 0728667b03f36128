/*
 * Binds a settings button to music or sound on/off and keeps its state in PlayerPrefs under the
 * toggle type's name. On enable it reads the saved state, redraws the button and adds a click
 * listener for its type. OnDisable removes those listeners, so enabling again does not stack them.
 */
using _Project.Scripts.Audio;
using System;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(10)]
public class ToggleButton : MonoBehaviour
{
    public Sprite toggleOn;
    public Sprite toggleOff;
    public Button button;
    public ToggleType toggleType;
    public float toggleOffAlpha = 49 / 255f;
    public event Action<bool> OnToggle;
    private bool state;

    private void OnEnable()
    {
        Debug.LogError($"{toggleType} {PlayerPrefs.GetInt(toggleType.ToString())}");
        // A missing key reads as 0, so a toggle starts off until a value is saved.
        state = PlayerPrefs.GetInt(toggleType.ToString()) == 0 ? false : true;

        switch (toggleType)
        {
            case ToggleType.IsMusic:
                ChangeToggleState();
                button.onClick.AddListener(() =>
                {
                    if (state)
                        SoundController.Instance.StopMusic();
                    else
                        SoundController.Instance.PlayMusic();
                    state = !state;
                    ChangeToggleState();
                });
                break;

            case ToggleType.IsSound:
                ChangeToggleState();
                button.onClick.AddListener(() =>
                {
                    // Mutes using the state before the flip, so a press while sound is on passes
                    // true.
                    SoundController.Instance.MuteSounds(state);
                    state = !state;
                    ChangeToggleState();
                });
                break;
        }
    }

    private void OnDisable()
    {
        // RemoveAllListeners drops only listeners added from code, not ones set up in the
        // Inspector.
        button.onClick.RemoveAllListeners();
    }

    private void ChangeToggleState()
    {
        // This also runs on enable, so the saved value is rewritten and OnToggle fires with the
        // loaded state every time.
        PlayerPrefs.SetInt(toggleType.ToString(), state ? 1 : 0);

        var image = button.GetComponent<Image>();
        var color = image.color;
        var sprite = state ? toggleOn : toggleOff;
        // When off, the button is drawn at alpha 49/255, about 0.19, and the Setting_ToggleBtn
        // animation is parked at 0 s instead of 0.5 s.
        var alpha = state ? 1f : toggleOffAlpha;
        image.sprite = sprite;
        color.a = alpha;
        image.color = color;
        button.GetComponent<Animation>()["Setting_ToggleBtn"].time = state ? 0.5f : 0f;
        Debug.LogError(alpha);
        OnToggle?.Invoke(state);
    }
}
