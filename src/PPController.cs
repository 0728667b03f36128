/*
 * Static helpers that keep game counters in PlayerPrefs under each PPKeys name, per-type soldier
 * and elite soldier counts, and a completed-base count. Each add or remove reads the stored value
 * and writes back the result; removals are clamped at zero. Setting a per-type count also shifts
 * the TotalSoldier item by the difference. Rock changes raise EventsController events after they
 * are stored.
 */
using DG.Tweening;
using UnityEngine;

[DefaultExecutionOrder(-50)]
public class PPController : MonoBehaviour
{
	/// <summary>
	/// This key is stored directly rather than through a PPKeys value.
	/// </summary>
	private const string BaseCompleted = "BaseCompleted";

	private void Awake()
	{
	}

	public static void AddEnemy(int count = 1)
	{
		AddItem(PPKeys.EnemyCount, count);
	}

	public static void AddCoin(int amount = 1)
	{
		AddItem(PPKeys.Coin, amount);
	}

	public static void AddItem(PPKeys itemKey, int count = 1)
	{
		SetItem(itemKey, GetItem(itemKey) + count);
	}

	public static void SetItem(PPKeys itemKey, int amount)
	{
		PlayerPrefs.SetInt(itemKey.ToString(), amount);
	}

	public static void RemoveItem(PPKeys itemKey, int count)
	{
		// With 2 stored, removing 5 stores 0 instead of -3.
		SetItem(itemKey, Mathf.Max(0, GetItem(itemKey) - count));
	}

	public static int GetItem(PPKeys itemKey)
	{
		return PlayerPrefs.GetInt(itemKey.ToString(), 0);
	}

	public static void RemoveEnemy()
	{
		RemoveItem(PPKeys.EnemyCount, 1);
	}

	public static void RemoveNPC()
	{
		RemoveItem(PPKeys.TotalSoldier, 1);
	}

	public static int GetCompleteBaseCount()
	{
		return PlayerPrefs.GetInt(BaseCompleted, 0);
	}

	public static int GetRockCount()
	{
		return GetItem(PPKeys.Rock);
	}

	public static void SetBaseCompleteCount(int index)
	{
		PlayerPrefs.SetInt(BaseCompleted, index);
	}

	public static void BulkDepositRock(int amount)
	{
		AddItem(PPKeys.Rock, amount);
		// The event fires after the new total is saved, so listeners can read the updated rock
		// count.
		EventsController.RaiseBulkDepositRockEvent(amount);
	}

	public static void UseRock(int amount = 1)
	{
		RemoveItem(PPKeys.Rock, amount);

		// A single-rock use raises its own event; any other amount, zero included, raises the bulk
		// event.
		if (amount == 1)
			EventsController.RaiseUseRockEvent();
		else
			EventsController.RaiseBulkUseRockEvent(amount);
	}

	public static void AddSoldierCount(NPCType key, int count = 1)
	{
		SetSoldierCount(key, GetSoldierCount(key) + count);
	}

	public static void SetSoldierCount(NPCType key, int amount)
	{
		// TotalSoldier follows every change of a per-type count.
		AddItem(PPKeys.TotalSoldier, amount - GetSoldierCount(key));
		PlayerPrefs.SetInt(SoldierKey(key), amount);
	}

	public static int GetSoldierCount(NPCType key)
	{
		return PlayerPrefs.GetInt(SoldierKey(key), 0);
	}

	public static void AddEliteSoldierCount(NPCType key, int count = 1)
	{
		SetEliteSoldierCount(key, GetEliteSoldierCount(key) + count);
	}

	public static void SetEliteSoldierCount(NPCType key, int amount)
	{
		// If an elite count of 3 is set to 5, TotalSoldier gains 2; if it is set to 1,
		// TotalSoldier loses 2 through AddItem, which does not clamp.
		AddItem(PPKeys.TotalSoldier, amount - GetEliteSoldierCount(key));
		PlayerPrefs.SetInt(EliteSoldierKey(key), amount);
	}

	public static int GetEliteSoldierCount(NPCType key)
	{
		return PlayerPrefs.GetInt(EliteSoldierKey(key), 0);
	}

	public static int GetBothSoldierCount(NPCType key)
	{
		return GetSoldierCount(key) + GetEliteSoldierCount(key);
	}

	private static string SoldierKey(NPCType key)
	{
		// The enum value's name is appended, giving one key per soldier type.
		return "Soldier_" + key;
	}

	private static string EliteSoldierKey(NPCType key)
	{
		return "EliteSoldier_" + key;
	}
}
