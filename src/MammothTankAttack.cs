using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class MammothTankAttack : IAttack
{
	protected override void Start()
	{
		base.Start();
		if (this.gm == null)
		{
			return;
		}
		this.targetTag = this.gm.GetTankTargetTag(this.GetTag());
		if (this.alife)
		{
			// Soviet units put both explosions on "SFX" and all others use "FX".
			if (this.alife.team == ALife.Team.Soviet)
			{
				this.explosion1.gameObject.layer = LayerMask.NameToLayer("SFX");
				this.explosion2.gameObject.layer = LayerMask.NameToLayer("SFX");
			}
			else
			{
				this.explosion1.gameObject.layer = LayerMask.NameToLayer("FX");
				this.explosion2.gameObject.layer = LayerMask.NameToLayer("FX");
			}
		}
		this.life = base.GetComponent<ALife>();
		this.isAttacking = false;
	}

	private void OnDisable()
	{
		this.StopAllCoroutines();
		this.isAttacking = false;
		if (this.alife)
		{
			try
			{
				(this.alife as MammothTank).DisableShootEnableStateForMammothTank();
			}
			catch
			{
			}
		}
		if (this.isDead)
		{
			this.onDeathEvent.Invoke();
		}
		this.isDead = false;
		// Re-aligns the cannon's yaw with the hull so the next attack starts facing forward.
		this.tankCanon.eulerAngles = new Vector3(this.tankCanon.eulerAngles.x, base.transform.eulerAngles.y, this.tankCanon.eulerAngles.z);
	}

	private void HealthChange()
	{
		if (this.isDead)
		{
			this.onDeathEvent.Invoke();
			return;
		}
		if (this.life.GetPercentageValue() < 0.25f)
		{
			this.visual.GetComponent<ALifeVisual>().PlayExplosion(1f, 0.2f);
			return;
		}
		if (this.life.GetPercentageValue() < 0.5f)
		{
			this.visual.GetComponent<ALifeVisual>().PlayExplosion(0.5f, 0.2f);
		}
	}

	private IEnumerator DoTankAttack(Vector3 pos)
	{
		// Waits for the turn toward the target to finish before firing.
		while (this.targetAngle > 0f)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (this.PassDelayAndBreak(0.1f))
		{
			yield break;
		}
		base.transform.LookAt(new Vector3(pos.x, base.transform.position.y, pos.z));
		// Range(1, 4) returns 1 to 3 and the loop starts at 1, so 0 to 2 shells are fired per
		// attack. A roll of 1 fires nothing.
		int num2 = UnityEngine.Random.Range(1, 4);
		for (int i = 1; i < num2; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.arrowPrefab, this.tankCanon.transform.position, base.transform.rotation);
			gameObject.SetActive(true);
			float y = base.transform.eulerAngles.y;
			ParticleSystem particle = UnityEngine.Object.Instantiate<ParticleSystem>(this.explosion1, Vector3.zero, Quaternion.Euler(new Vector3(0f, this.tankCanon.eulerAngles.y, 0f)), this.gm.projectileFolder.transform);
			particle.Stop();
			particle.gameObject.SetActive(false);
			ParticleSystem particle2 = UnityEngine.Object.Instantiate<ParticleSystem>(this.explosion2, this.shootCanon1.transform.position, Quaternion.Euler(new Vector3(0f, this.tankCanon.eulerAngles.y, 0f)), this.gm.projectileFolder.transform);
			particle2.Stop();
			// Each shell is set up only if the 0.2 s delay passes without the attack being
			// stopped.
			if (!this.PassDelayAndBreak(0.2f))
			{
				if (!this.CheckOffensiveSoundEnable())
				{
					yield break;
				}
				this.alife.PlaySoundWhenFiring();
				if (this.alife)
				{
					this.alife.PlaySoundWhenFiring();
				}
				Transform transform;
				// Even shots use shootCanon1 and odd shots use shootCanon2, so two shells
				// alternate barrels.
				if (i % 2 == 0)
				{
					particle2.transform.position = this.shootCanon1.transform.position;
					particle2.gameObject.SetActive(true);
					// The muzzle effect gets a random yaw jitter of ±1.5° around the hull heading.
					particle2.transform.eulerAngles = new Vector3(0f, y + UnityEngine.Random.Range(-1.5f, 1.5f), 0f);
					this.shootCanon1.Play();
					transform = this.shootCanon1.transform;
				}
				else
				{
					particle2.transform.position = this.shootCanon2.transform.position;
					particle2.gameObject.SetActive(true);
					particle2.transform.eulerAngles = new Vector3(0f, y + UnityEngine.Random.Range(-1.5f, 1.5f), 0f);
					this.shootCanon2.Play();
					transform = this.shootCanon2.transform;
				}
				// The shell flies straight ahead to a point 6.5 to 12.5 units out: 1.5 units of
				// offset plus Range(5, 8), which gives 5 to 7 as an integer.
				Vector3 p = this.tankCanon.transform.position + this.tankCanon.transform.forward * 1.5f + this.tankCanon.transform.forward * UnityEngine.Random.Range(5, 8);
				// The linear 1 s move ends in the callback, which sets the explosion, sound and
				// area damage at the impact point.
				gameObject.transform.DOMove(p, 1f, false).SetEase(Ease.Linear).OnComplete(delegate
				{
					particle.transform.position = gameObject.transform.position;
					particle.gameObject.SetActive(true);
					particle2.transform.eulerAngles = new Vector3(0f, y + UnityEngine.Random.Range(-1.5f, 1.5f), 0f);
					particle2.transform.position = transform.transform.position;
					particle.gameObject.SetActive(true);
					particle2.gameObject.SetActive(true);
					particle.Play();
					particle2.Play();
					try
					{
						// Range(3, 4) on integers always returns 3.
						SimpleSfx.GenerateNew(particle.gameObject, "PanzerExplo3" + UnityEngine.Random.Range(3, 4), 0f, 0f);
					}
					catch
					{
					}
					gameObject.SetActive(false);
					Vector3 position = gameObject.transform.position;
					int num;
					this.gm.aoeDamage(particle, position, this.damageRadius, out num, false, null, this.visual.gameObject, 0f, true, false, 0, true, EnumType.ThreeTiersMapTarget.None);
					UnityEngine.Object.Destroy(gameObject);
					// The effects go once they have played.
					if (particle.gameObject != particle2.gameObject)
					{
						UnityEngine.Object.Destroy(particle.gameObject, particle.main.duration);
					}
					UnityEngine.Object.Destroy(particle2.gameObject, particle2.main.duration);
				});
			}
		}
		this.tankCanon.transform.eulerAngles = new Vector3(0f, this.tankCanon.eulerAngles.y, this.tankCanon.eulerAngles.z);
		yield break;
	}

	public override void DisableAttack()
	{
		base.DisableAttack();
		this.StopAllCoroutines();
	}

	public override void DoAttack(Vector3 position)
	{
		if (this.curAttackGUIDE == 0)
		{
			this.curAttackGUIDE = ++this.attackCount;
		}
		base.DoAttack(position);
		base.transform.LookAt(new Vector3(position.x, base.transform.position.y, position.z));
		// A positive targetAngle makes DoTankAttack wait until the turn is finished.
		this.targetAngle = this.tankCanon.transform.OnGroundAngle(this.visual.transform.position);
		this.isAttacking = true;
		// The shoot state is set only for a MammothTank. For other ALife types the cast fails and
		// the exception is swallowed.
		try
		{
			(this.alife as MammothTank).CheckAndEnableShootStateForMammothTank();
		}
		catch
		{
		}
		this.StartCoroutine(this.DoTankAttack(position));
	}

	public override void CallTriggerEnter(Collider other)
	{
	}

	public override void CallTriggerExit(Collider other)
	{
	}

	[SerializeField]
	private GameObject arrowPrefab;

	[SerializeField]
	private Transform tankCanon;

	[SerializeField]
	[FormerlySerializedAs("canonPoint1")]
	private Transform canonPoint1;

	[SerializeField]
	private Transform canonPoint2;

	[FormerlySerializedAs("particle")]
	[SerializeField]
	private ParticleSystem explosion1;

	[SerializeField]
	private ParticleSystem explosion2;

	[FormerlySerializedAs("particle2")]
	[SerializeField]
	private ParticleSystem shootCanon1;

	[SerializeField]
	private ParticleSystem shootCanon2;

	[SerializeField]
	private float damageRadius;

	[SerializeField]
	private int maxDamage;

	[SerializeField]
	private UnityEvent onDeathEvent;

	private bool isAttacking;

	private ALife life;
}
