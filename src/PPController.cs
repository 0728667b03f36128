using DG.Tweening;
using UnityEngine;

/// <summary>
/// Runs before default-order scripts, so saved values are ready before they read them.
/// </summary>
[DefaultExecutionOrder(-50)]
public class PPController : MonoBehaviour
{
	/// <summary>
	/// Constant key name for the stored completed-base count.
	/// </summary>
	private const string BaseCompleted = "BaseCompleted";

	private void Awake()
	{
	}

	public static void AddEnemy(int count = 1)
	{
	}

	public static void AddCoin(int amount = 1)
	{
	}

	public static void AddItem(PPKeys itemKey, int count = 1)
	{
	}

	public static void SetItem(PPKeys itemKey, int amount)
	{
	}

	public static void RemoveItem(PPKeys itemKey, int count)
	{
	}

	/// <summary>
	/// Currently always returns 0.
	/// </summary>
	public static int GetItem(PPKeys itemKey)
	{
		return 0;
	}

	public static void RemoveEnemy()
	{
	}

	public static void RemoveNPC()
	{
	}

	public static int GetCompleteBaseCount()
	{
		return 0;
	}

	public static int GetRockCount()
	{
		return 0;
	}

	public static void SetBaseCompleteCount(int index)
	{
	}

	public static void BulkDepositRock(int amount)
	{
	}

	public static void UseRock(int amount = 1)
	{
	}

	public static void AddSoldierCount(NPCType key, int count = 1)
	{
	}

	public static void SetSoldierCount(NPCType key, int amount)
	{
	}

	public static int GetSoldierCount(NPCType key)
	{
		return 0;
	}

	public static void AddEliteSoldierCount(NPCType key, int count = 1)
	{
	}

	public static void SetEliteSoldierCount(NPCType key, int amount)
	{
	}

	public static int GetEliteSoldierCount(NPCType key)
	{
		return 0;
	}

	/// <summary>
	/// Currently returns 0 regardless of regular and elite counts.
	/// </summary>
	public static int GetBothSoldierCount(NPCType key)
	{
		return 0;
	}
}
