using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Same fields and overrides as FighterAttack, minus ps1 and ps2. The model field keeps the name
/// jetModel here too.
/// </summary>
public class HelicopterAttack : IAttack
{
	[SerializeField]
	private Transform jetModel;

	[SerializeField]
	private GameObject bombPrefab;

	[SerializeField]
	private Transform launchPoint1;

	[SerializeField]
	private Transform launchPoint2;

	[SerializeField]
	private float damageRadius;

	[SerializeField]
	private ParticleSystem explosion;

	[SerializeField]
	private UnityEvent onDeathEvent;

	private bool isAttacking;

	private int maxDamage;

	private ALife life;

	private int count;

	private bool isDead;

	public override void CallTriggerEnter(Collider other)
	{
	}

	public override void CallTriggerExit(Collider other)
	{
	}

	public override void DisableAttack()
	{
	}

	public override void DoAttack(Vector3 position)
	{
	}

	private void OnDisable()
	{
	}

	private void HealthChange()
	{
	}

	/// <summary>
	/// Overrides IAttack.Start, so Unity invokes this method in place of the base Start.
	/// </summary>
	protected override void Start()
	{
	}

	/// <summary>
	/// Iterator signature, so its steps run only when it is driven as a coroutine.
	/// </summary>
	private IEnumerator DoRocketAttack(Vector3 pos)
	{
		return null;
	}

	private void OnExplode(Vector3 pos, GameObject go, ParticleSystem particle)
	{
	}

	public HelicopterAttack()
	{
	}
}
