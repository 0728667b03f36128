/*
 * Drops a bomb on a given point whenever an attack is ordered, and fires a death event from this
 * unit's own health. DoAttack bumps a volley counter and starts a coroutine that spawns a bomb at
 * one of two launch points, flies it onto the point in one second, then deals area damage there
 * and destroys it. Start links HealthChange to the ALife on this same GameObject.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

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
		base.DoAttack(position);
		// Incremented before the coroutine starts, so the first attack reads count 1 and uses
		// launchPoint1.
		this.count++;
		this.StartCoroutine(this.DoRocketAttack(position));
	}

	private void OnDisable()
	{
	}

	private void HealthChange()
	{
		if (this.life.CurrentHealth <= 0f)
		{
			this.onDeathEvent.Invoke();
		}
	}

	protected override void Start()
	{
		base.Start();
		this.life = base.GetComponent<ALife>();
		this.life.onHealthChange.AddListener(this.HealthChange);
	}

	private IEnumerator DoRocketAttack(Vector3 pos)
	{
		// Odd volleys drop from launchPoint1, even ones from launchPoint2.
		Transform point = this.count % 2 != 0 ? this.launchPoint1 : this.launchPoint2;
		GameObject bomb = UnityEngine.Object.Instantiate<GameObject>(this.bombPrefab, point.position, point.rotation);
		bomb.SetActive(true);
		// Each call runs its own coroutine, so several bombs can be in flight at once; this waits
		// out the linear one-second move.
		yield return bomb.transform.DOMove(pos, 1f).SetEase(Ease.Linear).WaitForCompletion();
		this.OnExplode(pos, bomb, this.explosion);
	}

	private void OnExplode(Vector3 pos, GameObject go, ParticleSystem particle)
	{
		this.gm.aoeDamage(particle, pos, this.damageRadius, out _, false, null, base.gameObject, this.maxDamage, true, false, 0, true, EnumType.ThreeTiersMapTarget.None);
		UnityEngine.Object.Destroy(go);
	}

	public FighterAttack()
	{
	}
}
