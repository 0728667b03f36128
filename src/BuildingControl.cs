/*
 * Holds the building popup buttons and spawns value icons. GetButton maps a button type to its
 * object, which UpdatePopupButtonIcon shows or hides. ShowUpgradeIcon clones the icon prefab under
 * iconRoot and writes the value into its text. The caller keeps the returned icon and later
 * removes it with DestroyPopIconPrefab.
 */
using TMPro;
using UnityEngine;

// The popup buttons and pop-up icons above buildings.
public class BuildingControl : MonoBehaviour
{
    private static BuildingControl instance;

    public GameObject ReinforcementIconBody;

    [SerializeField] private GameObject freeUnitButton;
    [SerializeField] private GameObject upgradeIconPrefab;
    [SerializeField] private Transform iconRoot;

    /// <summary>
    /// Returns whichever instance ran Awake last, or null before any has.
    /// </summary>
    public static BuildingControl Instance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void UpdatePopupButtonIcon(PopupButtonType type, bool show)
    {
        var button = GetButton(type);
        if (button != null)
            button.SetActive(show);
    }

    // The icon shows the value (e.g. the wave of the offer) in its text.
    public GameObject ShowUpgradeIcon(PopupButtonType type, int value)
    {
        if (upgradeIconPrefab == null)
            return null;

        var parent = iconRoot != null ? iconRoot : transform;
        var icon = Instantiate(upgradeIconPrefab, parent);
        var text = icon.GetComponentInChildren<TMP_Text>(true);
        if (text != null)
            text.text = value.ToString();

        icon.SetActive(true);
        return icon;
    }

    public void DestroyPopIconPrefab(GameObject icon)
    {
        if (icon != null)
            Destroy(icon);
    }

    private GameObject GetButton(PopupButtonType type)
    {
        switch (type)
        {
            case PopupButtonType.FreeUnit:
                return freeUnitButton;
            default:
                // Only FreeUnit has a button; any other type gets null, so UpdatePopupButtonIcon
                // does nothing for it.
                return null;
        }
    }
}
