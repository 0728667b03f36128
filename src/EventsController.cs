/*
 * Acts as a global event hub. Each static event is paired with a static method that raises it, so
 * any script can announce something that happened in the game, such as rock deposits, tower falls,
 * level-ups, popups or restarts. Any other script can subscribe without holding a reference to the
 * sender. Nothing here keeps state beyond the subscriber lists inside the events, and no member
 * needs an instance, so raising works whether or not a component of this class exists in the
 * scene. Raising an event with no subscribers does nothing. A few helpers near the end combine or
 * forward events rather than raising a single one.
 */
using System;
using UnityEngine;

/// <summary>
/// Deriving from MonoBehaviour adds nothing used here, since every member is static.
/// </summary>
public class EventsController : MonoBehaviour
{
	/// <summary>
	/// Because the events are static, each subscribed handler keeps its target object referenced
	/// until it is removed with -=, so a destroyed object that never unsubscribes still receives
	/// calls.
	/// </summary>
	public static event Action OnReachHomeEvent;

	public static void RaiseReachHomeEvent()
	{
		// The ?. reads the delegate once and skips the call when no handler is subscribed.
		// Handlers then run synchronously in subscription order, and an exception from one stops
		// the remaining ones and reaches the caller.
		OnReachHomeEvent?.Invoke();
	}

	public static event Action OnWaveTimerStartEvent;

	/// <summary>
	/// This raiser's name differs from its event: it fires OnWaveTimerStartEvent.
	/// </summary>
	public static void RaiseWaveStartEvent()
	{
		OnWaveTimerStartEvent?.Invoke();
	}

	public static event Action<int> OnBulkDepositRockEvent;

	/// <summary>
	/// The amount is passed through unchecked, so a zero or negative value reaches subscribers as
	/// is.
	/// </summary>
	public static void RaiseBulkDepositRockEvent(int amount)
	{
		OnBulkDepositRockEvent?.Invoke(amount);
	}

	public static event Action<int, Vector3> OnPlayerDamageDealEvent;

	/// <summary>
	/// Listeners receive both the amount and a world position in one call.
	/// </summary>
	public static void RaisePlayerDamageDealEvent(int amount, Vector3 pos)
	{
		OnPlayerDamageDealEvent?.Invoke(amount, pos);
	}

	public static event Action OnUseRockEvent;

	public static void RaiseUseRockEvent()
	{
		OnUseRockEvent?.Invoke();
	}

	public static event Action<int> OnBulkUseRockEvent;

	public static void RaiseBulkUseRockEvent(int amount)
	{
		OnBulkUseRockEvent?.Invoke(amount);
	}

	public static event Action<int> OnBaseCreateEvent;

	/// <summary>
	/// The index is forwarded unchecked, and any range rule belongs to the subscribers.
	/// </summary>
	public static void RaiseBaseCreateEvent(int index)
	{
		OnBaseCreateEvent?.Invoke(index);
	}

	public static event Action<BaseType> OnUpgradeShowEvent;

	public static void RaiseUpgradeShowEvent(BaseType baseType)
	{
		OnUpgradeShowEvent?.Invoke(baseType);
	}

	public static event Action OnUpgradeCloseEvent;

	public static void RaiseUpgradeCloseEvent()
	{
		OnUpgradeCloseEvent?.Invoke();
	}

	public static event Action OnEnemyTowerFallEvent;

	/// <summary>
	/// Fires OnEnemyTowerFallEvent, whose name does not match this method's, and TownTowerFallen
	/// also calls it.
	/// </summary>
	public static void RaiseEnemyTownHallFallEvent()
	{
		OnEnemyTowerFallEvent?.Invoke();
	}

	public static event Action OnPlayerTowerFallEvent;

	public static void RaisePlayerTowerFallEvent()
	{
		OnPlayerTowerFallEvent?.Invoke();
	}

	public static event Action<string, SendMsgType> OnSendMsgEvent;

	public static void RaiseSendMsgEvent(string msg, SendMsgType msgType)
	{
		OnSendMsgEvent?.Invoke(msg, msgType);
	}

	public static event Action OnPlayerHealEvent;

	public static void RaisePlayerHealEvent()
	{
		OnPlayerHealEvent?.Invoke();
	}

	public static event Action OnPlayerHealthUpgradeEvent;

	public static void RaisePlayerHealthUpgradeEvent()
	{
		OnPlayerHealthUpgradeEvent?.Invoke();
	}

	public static event Action OnTownHallLevelUpEvent;

	public static void RaiseTownHallLevelUpEvent()
	{
		OnTownHallLevelUpEvent?.Invoke();
	}

	public static event Action OnMinerLevelUpEvent;

	public static void RaiseMinerLevelUpEvent()
	{
		OnMinerLevelUpEvent?.Invoke();
	}

	public static event Action<BaseType> OnWatchTowerLevelUpEvent;

	public static void RaiseWatchTowerLevelUpEvent(BaseType baseType)
	{
		OnWatchTowerLevelUpEvent?.Invoke(baseType);
	}

	public static event Action OnDamageLevelUpEvent;

	public static void RaiseDamageLevelUpEvent()
	{
		OnDamageLevelUpEvent?.Invoke();
	}

	public static event Action OnArmorLevelUpEvent;

	public static void RaiseArmorLevelUpEvent()
	{
		OnArmorLevelUpEvent?.Invoke();
	}

	public static event Action<int> OnShowArrowEvent;

	public static void RaiseShowArrowEvent(int index)
	{
		OnShowArrowEvent?.Invoke(index);
	}

	public static event Action<int> OnRemoveArrowEvent;

	public static void RaiseRemoveArrowEvent(int index)
	{
		OnRemoveArrowEvent?.Invoke(index);
	}

	public static event Action<Transform> OnPlayerAttackTownhallEvent;

	public static void RaisePlayerAttackTownhallEvent(Transform player)
	{
		OnPlayerAttackTownhallEvent?.Invoke(player);
	}

	public static event Action<NPCType, float> OnSoldierSpawnStart;

	/// <summary>
	/// The duration is forwarded as given, with no range enforced here.
	/// </summary>
	public static void RaiseSoldierSpawnStart(NPCType npcType, float duration)
	{
		OnSoldierSpawnStart?.Invoke(npcType, duration);
	}

	public static event Action<NPCType> OnBarrackUpdateEvent;

	public static void RaiseBarrackUpdateEvent(NPCType barrackType)
	{
		OnBarrackUpdateEvent?.Invoke(barrackType);
	}

	public static event Action<int, Vector3> OnPlayerGetCoinEvent;

	public static void RaisePlayerGetCoinEvent(int amount, Vector3 pos)
	{
		OnPlayerGetCoinEvent?.Invoke(amount, pos);
	}

	/// <summary>
	/// Its raiser, RaiseToggleButtonPressed, sits further down, after the reward-unit popup
	/// members.
	/// </summary>
	public static event Action<ToggleType> OnToggleButtonPressed;

	public static event Action OnRewardUnitPopupCloseEvent;

	public static void RaiseRewardUnitPopupCloseEvent()
	{
		OnRewardUnitPopupCloseEvent?.Invoke();
	}

	public static void RaiseToggleButtonPressed(ToggleType toggle)
	{
		OnToggleButtonPressed?.Invoke(toggle);
	}

	public static event Action OnRewardCoinPopupEvent;

	public static void RaiseRewardCoinPopupEvent()
	{
		OnRewardCoinPopupEvent?.Invoke();
	}

	public static event Action OnPlayerReviveEvent;

	public static void RaisePlayerReviveEvent()
	{
		OnPlayerReviveEvent?.Invoke();
	}

	public static event Action<bool> OnCameraZoomEvent;

	public static void RaiseCameraZoomEvent(bool isZoom)
	{
		OnCameraZoomEvent?.Invoke(isZoom);
	}

	public static event Action OnRewardUnitPopupEvent;

	public static void RaiseRewardUnitPopupEvent()
	{
		OnRewardUnitPopupEvent?.Invoke();
	}

	public static event Action<IPopup> OnCloseOtherPopupEvent;

	public static void RaiseCloseOtherPopupEvent(IPopup popup)
	{
		// The popup passed in goes to every subscriber, and each subscriber decides what to do
		// with it.
		OnCloseOtherPopupEvent?.Invoke(popup);
	}

	public static event Action<Animator> OnAutoGunStateExit;

	public static void RaiseAutoGunStateExit(Animator animator)
	{
		OnAutoGunStateExit?.Invoke(animator);
	}

	public static event Action<Transform> OnEnemyAttackTownhallEvent;

	public static void RaiseEnemyAttackTownhallEvent(Transform transform)
	{
		OnEnemyAttackTownhallEvent?.Invoke(transform);
	}

	public static event Action OnAutoMinerFullEvent;

	public static void RaiseAutoMinerFullEvent()
	{
		OnAutoMinerFullEvent?.Invoke();
	}

	public static event Action OnRebuildAllBaseEvent;

	public static void RaiseRebuildAllBaseEvent()
	{
		OnRebuildAllBaseEvent?.Invoke();
	}

	public static event Action OnPlayerBaseFallEvent;

	public static void RaisePlayerBaseFallEvent()
	{
		OnPlayerBaseFallEvent?.Invoke();
	}

	public static event Action OnRewardCoinPopupCloseEvent;

	public static void RaiseRewardCoinPopupCloseEvent()
	{
		OnRewardCoinPopupCloseEvent?.Invoke();
	}

	public static event Action<int> OnSkinChangeEvent;

	public static void RaiseSkinChangeEvent(int id)
	{
		OnSkinChangeEvent?.Invoke(id);
	}

	public static event Action OnLevelUp;

	public static void RaiseLevelUp()
	{
		OnLevelUp?.Invoke();
	}

	public static event Action OnPlayerLevelUpEvent;

	public static void RaisePlayerLevelUpEvent()
	{
		OnPlayerLevelUpEvent?.Invoke();
	}

	public static event Action OnItemUse;

	public static void RaiseItemUse()
	{
		OnItemUse?.Invoke();
	}

	public static event Action OnTownTowerFallenEvent;

	// A town tower falling (PlayerTower with its NPC) is the enemy's town hall fall.
	public static void TownTowerFallen()
	{
		// Listeners of the town-tower event run before listeners of the enemy tower fall event,
		// because both are raised in this order within one call.
		OnTownTowerFallenEvent?.Invoke();
		// If a handler of OnTownTowerFallenEvent throws, this line is not reached and the enemy
		// tower fall event is not raised.
		RaiseEnemyTownHallFallEvent();
	}

	// The player's town hall falling is the player tower fall.
	public static void HasTownFallen()
	{
		// Adds no event of its own, so subscribing to OnPlayerTowerFallEvent is the only way to
		// observe this call.
		RaisePlayerTowerFallEvent();
	}

	public static event Action OnCurrencyCreateEvent;

	public static void CurrencyCreate()
	{
		OnCurrencyCreateEvent?.Invoke();
	}

	public static event Action<bool> OnOutOfResourceDepositEvent;

	public static void FireOutOfResourceDeposit(bool value)
	{
		// The bool is forwarded unchanged, so both true and false notifications reach the same
		// handlers.
		OnOutOfResourceDepositEvent?.Invoke(value);
	}

	public static event Action OnRestartAllEvent;

	public static void RestartAll()
	{
		// Only invokes the subscribers, so any resetting happens in their handlers. A handler
		// added while this call runs is not invoked until the next RestartAll, because the
		// invocation list is read once.
		OnRestartAllEvent?.Invoke();
	}
}
