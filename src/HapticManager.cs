using UnityEngine;

public class HapticManager : MonoBehaviour
{
	/// <summary>
	/// Readonly and assigned only in the static constructor.
	/// </summary>
	private static readonly string IsHaptic;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	public static void Light()
	{
	}

	public static void Medium()
	{
	}

	public static void Heavy()
	{
	}

	/// <summary>
	/// Static constructor runs once, before first use of any static member.
	/// </summary>
	static HapticManager()
	{
	}
}
