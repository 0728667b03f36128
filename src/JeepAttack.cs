/*
 * Runs a turret-mounted gatling attack. DoAttack records an attack id, marks the state Attacking
 * and computes targetAngle from the turret to the visual. If CheckOffensiveSoundEnable passes, it
 * creates an offensive sound source and starts DoJeepAttack. The coroutine polls until targetAngle
 * is no longer positive, turns the turret toward the target and fires one or two half-second
 * bursts. OnDisable stops the coroutine and fires onDeathEvent when isDead is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class JeepAttack : IAttack
{
	public override void CallTriggerEnter(Collider other)
	{
	}

	public override void CallTriggerExit(Collider other)
	{
	}

	public override void DisableAttack()
	{
	}

	private IEnumerator DoJeepAttack(Vector3 position)
	{
		yield return new WaitForSeconds(0.1f);
		while (this.targetAngle > 0f)
		{
			yield return new WaitForSeconds(0.1f);
		}
		int shootCount = 1;
		// The integer Range excludes 20, so it returns 0–19. Values 16–19 add a second burst,
		// which happens in 4 of 20 rolls.
		if (UnityEngine.Random.Range(0, 20) >= 16)
		{
			shootCount++;
		}
		// The aim point uses the turret's own height, so the turret only turns around the vertical
		// axis.
		this.turret.transform.LookAt(new Vector3(position.x, this.turret.transform.position.y, position.z));
		// This check runs again after the wait. If it fails, the turret stays aimed but never
		// fires.
		if (!this.CheckOffensiveSoundEnable())
		{
			yield break;
		}
		while (shootCount > 0)
		{
			this.gatlingGun.EnableGatling();
			yield return new WaitForSeconds(0.5f);
			this.gatlingGun.DisableGatling();
			if (this.CheckOffensiveSoundEnable())
			{
				// The firing sound plays only when the target is within 0.5 units of this unit's
				// height.
				if (Mathf.Abs(position.y - base.transform.position.y) < 0.5f)
				{
					this.alife.PlaySoundWhenFiring();
				}
			}
			shootCount--;
		}
		yield break;
	}

	public override void DoAttack(Vector3 position)
	{
		base.DoAttack(position);
		if (this.curAttackGUIDE == 0)
		{
			// The id is set only while it is 0. The pre-increment makes the first id 1, so 0 keeps
			// meaning that no id is assigned.
			this.curAttackGUIDE = ++this.attackCount;
		}
		this.state = IAttack.States.Attacking;
		this.targetAngle = this.turret.transform.OnGroundAngle(this.visual.transform.position);
		this.isAttacking = true;
		if (!this.CheckOffensiveSoundEnable())
		{
			return;
		}
		this.offsiveSfx = AudioAssets.GetAudioAssets().CreateSource<AudioSource>("Jeep1Close", "Sfx");
		this.StartCoroutine(this.DoJeepAttack(position));
	}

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
			this.gatlingGun.hadSoCare = (this.alife.team == ALife.Team.Bad);
		}
		this.life = base.GetComponent<ALife>();
		this.isAttacking = false;
	}

	private void OnDisable()
	{
		this.StopAllCoroutines();
		this.isAttacking = false;
		if (this.isDead)
		{
			this.onDeathEvent.Invoke();
		}
		this.isDead = false;
	}

	private void HealthChange()
	{
		if (this.isDead)
		{
			this.onDeathEvent.Invoke();
		}
	}

	[SerializeField]
	private GatlingGun gatlingGun;

	[SerializeField]
	private Rigidbody turret;

	[SerializeField]
	private UnityEvent onDeathEvent;

	private bool isAttacking;

	private ALife life;
}
