using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fighter variant of IAttack. It holds two extra particle systems, ps1 and ps2, which the
/// helicopter variant lacks.
/// </summary>
public class FighterAttack : IAttack
{
	[SerializeField]
	private Transform jetModel;

	[SerializeField]
	private ParticleSystem ps1;

	[SerializeField]
	private ParticleSystem ps2;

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

	/// <summary>
	/// Unity calls OnDisable whenever this component or its GameObject is disabled, not only when
	/// it is destroyed.
	/// </summary>
	private void OnDisable()
	{
	}

	private void HealthChange()
	{
	}

	protected override void Start()
	{
	}

	/// <summary>
	/// Returns IEnumerator, so its steps run only when it is driven as a coroutine.
	/// </summary>
	private IEnumerator DoRocketAttack(Vector3 pos)
	{
		return null;
	}

	private void OnExplode(Vector3 pos, GameObject go, ParticleSystem particle)
	{
	}

	public FighterAttack()
	{
	}
}
