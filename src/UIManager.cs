/*
 * Scene-wide popup registry: Awake gathers popups under this object and across the scene, and
 * lookups by PopupType or object name return the first match. Popup_Manager uses the name lookup,
 * while screens such as UIScreenJourney report themselves through AddScreen and RemoveScreen.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps the registered popups and opens/closes them by PopupType; also knows which UI screens
// (by TypeID) are currently shown.
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public UIVisualFeedBack visualFeedBack;

    private readonly List<IPopup> popups = new List<IPopup>();
    private readonly HashSet<TypeID> shownScreens = new HashSet<TypeID>();

    private void Awake()
    {
        Instance = this;

        // Inactive popups have not run Awake yet, so they are collected here.
        foreach (var popup in GetComponentsInChildren<IPopup>(true))
            AddPopup(popup);
        // FindObjectsByType returns only active objects by default, so this adds the active popups
        // outside this hierarchy; AddPopup skips those already found.
        foreach (var popup in FindObjectsByType<IPopup>(FindObjectsSortMode.None))
            AddPopup(popup);

        if (visualFeedBack == null)
            visualFeedBack = GetComponentInChildren<UIVisualFeedBack>(true);
    }

    /// <summary>
    /// Clears the static reference only if it still points here, so a newer instance is kept.
    /// </summary>
    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void AddPopup(IPopup popup)
    {
        if (!popups.Contains(popup))
            popups.Add(popup);
    }

    public void RemovePopup(IPopup popup)
    {
        popups.Remove(popup);
    }

    public IPopup GetPopup(PopupType type)
    {
        // Null entries are skipped because destroyed popups compare equal to null while still in
        // the list; with two popups of one type, the first registered wins.
        return popups.Find(p => p != null && p.popupType == type);
    }

    public IPopup GetPopup(string popupName)
    {
        return popups.Find(p => p != null && p.name == popupName);
    }

    public void ShowPopup(PopupType type)
    {
        var popup = GetPopup(type);
        if (popup == null)
        {
            Debug.LogWarning($"UIManager: no popup registered for {type}");
            return;
        }

        popup.ShowPopup();
    }

    public void ClosePopup(PopupType type)
    {
        var popup = GetPopup(type);
        if (popup != null && popup.IsOpen)
            popup.ClosePopup();
    }

    public void AddScreen(TypeID id)
    {
        shownScreens.Add(id);
    }

    public void RemoveScreen(TypeID id)
    {
        shownScreens.Remove(id);
    }

    public bool Exists(TypeID id)
    {
        return shownScreens.Contains(id);
    }
}
