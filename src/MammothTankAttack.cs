/*
 * Runs a twin-cannon tank attack. DoAttack assigns an attack id, turns the whole body toward the
 * target, computes targetAngle, asks a MammothTank owner to enter its shoot state and starts
 * DoTankAttack. The coroutine waits until targetAngle is no longer positive and then fires up to
 * two shells. Each shell is tweened a short way down the cannon's forward axis, and on landing it
 * plays its effects and applies area damage. OnDisable stops the coroutine, ends the shoot state
 * and lines the cannon's yaw up with the body again.
 */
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
			// Soviet units put both effect templates on the "SFX" layer, and every other team uses
			// "FX".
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
			// If alife is not a MammothTank, the as-cast gives null and the catch swallows the
			// resulting exception. Disabling then carries on.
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
		// Only the cannon's yaw is reset to the body's yaw; its x and z angles are kept.
		this.tankCanon.eulerAngles = new Vector3(this.tankCanon.eulerAngles.x, base.transform.eulerAngles.y, this.tankCanon.eulerAngles.z);
	}

	private void HealthChange()
	{
		if (this.isDead)
		{
			this.onDeathEvent.Invoke();
			return;
		}
		// The lower threshold is tested first and returns early. At 0.2 health the larger
		// explosion (1) plays; at 0.3 the smaller one (0.5) plays; at 0.5 or above nothing plays.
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
		while (this.targetAngle > 0f)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// If PassDelayAndBreak returns true here, the attack ends before the tank aims.
		if (this.PassDelayAndBreak(0.1f))
		{
			yield break;
		}
		base.transform.LookAt(new Vector3(pos.x, base.transform.position.y, pos.z));
		// The integer Range gives 1–3, and the loop runs roll−1 times. A roll of 1 fires nothing,
		// 2 fires one shell and 3 fires two.
		int roll = UnityEngine.Random.Range(1, 4);
		for (int i = 1; i < roll; i++)
		{
			GameObject shell = UnityEngine.Object.Instantiate<GameObject>(this.arrowPrefab, this.tankCanon.transform.position, base.transform.rotation);
			shell.SetActive(true);
			float yaw = base.transform.eulerAngles.y;
			// The impact effect is created at the origin, then stopped and hidden. It is moved to
			// the shell's landing point only when the tween completes.
			ParticleSystem impact = UnityEngine.Object.Instantiate<ParticleSystem>(this.explosion1, Vector3.zero, Quaternion.Euler(new Vector3(0f, this.tankCanon.eulerAngles.y, 0f)), this.gm.projectileFolder.transform);
			impact.Stop();
			impact.gameObject.SetActive(false);
			ParticleSystem muzzleFlash = UnityEngine.Object.Instantiate<ParticleSystem>(this.explosion2, this.shootCanon1.transform.position, Quaternion.Euler(new Vector3(0f, this.tankCanon.eulerAngles.y, 0f)), this.gm.projectileFolder.transform);
			muzzleFlash.Stop();
			// When PassDelayAndBreak returns true, this pass fires nothing and the loop goes on to
			// the next shell.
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
				Transform barrel;
				// The barrels alternate by shell index. The first shell (i = 1) uses shootCanon2,
				// and the second uses shootCanon1.
				if (i % 2 == 0)
				{
					muzzleFlash.transform.position = this.shootCanon1.transform.position;
					muzzleFlash.gameObject.SetActive(true);
					// The muzzle flash yaw is jittered by up to ±1.5 degrees around the body's
					// yaw, which was captured before the wait.
					muzzleFlash.transform.eulerAngles = new Vector3(0f, yaw + UnityEngine.Random.Range(-1.5f, 1.5f), 0f);
					this.shootCanon1.Play();
					barrel = this.shootCanon1.transform;
				}
				else
				{
					muzzleFlash.transform.position = this.shootCanon2.transform.position;
					muzzleFlash.gameObject.SetActive(true);
					muzzleFlash.transform.eulerAngles = new Vector3(0f, yaw + UnityEngine.Random.Range(-1.5f, 1.5f), 0f);
					this.shootCanon2.Play();
					barrel = this.shootCanon2.transform;
				}
				// The integer Range gives 5, 6 or 7. Adding the fixed 1.5 puts the landing point
				// 6.5, 7.5 or 8.5 units ahead of the cannon.
				Vector3 target = this.tankCanon.transform.position + this.tankCanon.transform.forward * 1.5f + this.tankCanon.transform.forward * UnityEngine.Random.Range(5, 8);
				// The callback runs after the one-second linear flight. It places and plays the
				// effects, deals damage, then destroys the shell.
				shell.transform.DOMove(target, 1f, false).SetEase(Ease.Linear).OnComplete(delegate
				{
					impact.transform.position = shell.transform.position;
					impact.gameObject.SetActive(true);
					muzzleFlash.transform.eulerAngles = new Vector3(0f, yaw + UnityEngine.Random.Range(-1.5f, 1.5f), 0f);
					muzzleFlash.transform.position = barrel.transform.position;
					impact.gameObject.SetActive(true);
					muzzleFlash.gameObject.SetActive(true);
					impact.Play();
					muzzleFlash.Play();
					try
					{
						// The integer Range(3, 4) can only return 3, so the clip-name suffix is
						// always the same.
						SimpleSfx.GenerateNew(impact.gameObject, "PanzerExplo3" + UnityEngine.Random.Range(3, 4), 0f, 0f);
					}
					catch
					{
					}
					shell.SetActive(false);
					// Area damage is centred on the shell's landing point, uses damageRadius and
					// names the visual as its source.
					this.gm.aoeDamage(impact, shell.transform.position, this.damageRadius, out _, false, null, this.visual.gameObject, 0f, true, false, 0, true, EnumType.ThreeTiersMapTarget.None);
					UnityEngine.Object.Destroy(shell);
					// The effects go once they have played.
					if (impact.gameObject != muzzleFlash.gameObject)
					{
						// Each effect is destroyed after its main duration, so it can finish
						// playing first.
						UnityEngine.Object.Destroy(impact.gameObject, impact.main.duration);
					}
					UnityEngine.Object.Destroy(muzzleFlash.gameObject, muzzleFlash.main.duration);
				});
			}
		}
		// After the volley the cannon's pitch goes back to 0, and its yaw and roll are kept.
		this.tankCanon.transform.eulerAngles = new Vector3(0f, this.tankCanon.eulerAngles.y, this.tankCanon.eulerAngles.z);
		yield break;
	}

	public override void DisableAttack()
	{
		base.DisableAttack();
		// Stopping the coroutine prevents further shells. Shell tweens that have already started
		// are DOTween tweens, so they still finish.
		this.StopAllCoroutines();
	}

	public override void DoAttack(Vector3 position)
	{
		// Unlike the jeep, the id is assigned before base.DoAttack runs.
		if (this.curAttackGUIDE == 0)
		{
			this.curAttackGUIDE = ++this.attackCount;
		}
		base.DoAttack(position);
		base.transform.LookAt(new Vector3(position.x, base.transform.position.y, position.z));
		// targetAngle is measured from the cannon to the visual. DoTankAttack waits until this
		// value is no longer positive.
		this.targetAngle = this.tankCanon.transform.OnGroundAngle(this.visual.transform.position);
		this.isAttacking = true;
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
