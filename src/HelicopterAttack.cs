/*
 * Same bombing flow as the fighter: each ordered attack counts a volley, spawns a bomb at an
 * alternating launch point, moves it linearly onto the target in one second, then applies area
 * damage within damageRadius and destroys the bomb. Start ties HealthChange to the ALife on this
 * GameObject, which invokes onDeathEvent.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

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
		base.DoAttack(position);
		this.count++;
		this.StartCoroutine(this.DoRocketAttack(position));
	}

	private void OnDisable()
	{
	}

	private void HealthChange()
	{
		// Runs on every health change, so onDeathEvent is invoked each time a change leaves health
		// at or below zero, not only the first time.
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
		// Instantiate copies the prefab's active state, so this shows the copy even if the prefab
		// is stored inactive.
		bomb.SetActive(true);
		yield return bomb.transform.DOMove(pos, 1f).SetEase(Ease.Linear).WaitForCompletion();
		this.OnExplode(pos, bomb, this.explosion);
	}

	private void OnExplode(Vector3 pos, GameObject go, ParticleSystem particle)
	{
		this.gm.aoeDamage(particle, pos, this.damageRadius, out _, false, null, base.gameObject, this.maxDamage, true, false, 0, true, EnumType.ThreeTiersMapTarget.None);
		UnityEngine.Object.Destroy(go);
	}

	public HelicopterAttack()
	{
	}
}
