/// <summary>
/// The switchable settings, sound, music, haptics and zoom, with None as the first value.
/// </summary>
public enum ToggleType
{
    None,
    IsSound,
    IsMusic,
    IsHaptic,
    IsZoomed
}
