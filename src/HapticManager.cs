/*
 * Vibrates the handheld device only when the IsHaptic toggle stored in PlayerPrefs is nonzero. All
 * three strengths make the same vibration.
 */
using UnityEngine;

public class HapticManager : MonoBehaviour
{
	private static readonly string IsHaptic;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	public static void Light()
	{
		// An unset key reads as 0, so vibration stays off until the toggle is saved as nonzero.
		if (PlayerPrefs.GetInt(IsHaptic) != 0) Handheld.Vibrate();
	}

	public static void Medium()
	{
		if (PlayerPrefs.GetInt(IsHaptic) != 0) Handheld.Vibrate();
	}

	public static void Heavy()
	{
		if (PlayerPrefs.GetInt(IsHaptic) != 0) Handheld.Vibrate();
	}

	static HapticManager()
	{
		IsHaptic = ToggleType.IsHaptic.ToString();
	}
}
