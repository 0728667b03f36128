/*
 * Runs a missile attack that alternates between two launch points. DoAttack increments count,
 * whose parity picks the launcher, and starts DoRocketAttack. If CheckOffensiveSoundEnable passes,
 * it also plays the firing sound and creates an offensive sound source. The coroutine waits for
 * targetAngle, pauses 0.2–0.5 seconds, faces the target and spawns a bomb at the chosen launcher.
 * It lobs the bomb to the target over one second, then hides that launcher, applies area damage
 * and destroys the bomb. OnDisable shows the launcher again and clears the "Missile" car state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MissileTruckAttack : IAttack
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

	public override void DoAttack(Vector3 position)
	{
		if (this.curAttackGUIDE == 0)
		{
			this.curAttackGUIDE = ++this.attackCount;
		}
		base.DoAttack(position);
		this.targetPos = position;
		this.isAttacking = true;
		// The count goes up before the coroutine starts, so the first attack has count 1, which is
		// odd, and uses launchPoint1.
		this.count++;
		this.StartCoroutine(this.DoRocketAttack(position));
		if (!this.CheckOffensiveSoundEnable())
		{
			return;
		}
		this.alife.PlaySoundWhenFiring();
		this.offsiveSfx = AudioAssets.GetAudioAssets().CreateSource<AudioSource>("MissileLaunch_Loop", "Sfx");
	}

	private void OnDisable()
	{
		this.targetPos = Vector3.zero;
		this.StopAllCoroutines();
		this.isAttacking = false;
		// This uses the same parity test as DoRocketAttack, so it shows again whichever launcher
		// the last attack hid.
		if (this.count % 2 != 0)
		{
			this.launchPoint1.gameObject.SetActive(true);
			this.visual.GetComponent<ALifeVisual>().launchPoint1.SetActive(true);
		}
		else
		{
			this.launchPoint2.gameObject.SetActive(true);
			this.visual.GetComponent<ALifeVisual>().launchPoint2.SetActive(true);
		}
		if (this.alife)
		{
			this.alife.DisableCarState("Missile");
		}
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
			if (this.alife.team == ALife.Team.Soviet)
			{
				this.explosion.gameObject.layer = LayerMask.NameToLayer("SFX");
			}
			else
			{
				this.explosion.gameObject.layer = LayerMask.NameToLayer("FX");
			}
		}
		this.life = base.GetComponent<ALife>();
		this.isAttacking = false;
	}

	private IEnumerator DoRocketAttack(Vector3 pos)
	{
		if (this.targetAngle > 0f)
		{
			while (this.targetAngle > 0f)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		// This random delay of 0.2–0.5 seconds comes after the aim wait and before the body turns
		// to face the target.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
		base.transform.LookAt(new Vector3(pos.x, base.transform.position.y, pos.z));
		try
		{
			(this.alife as MissileTruck).PlayAttackSoundForMissileTruck();
		}
		catch
		{
		}
		GameObject go;
		if (this.count % 2 != 0)
		{
			go = this.launchPoint1.gameObject;
		}
		else
		{
			go = this.launchPoint2.gameObject;
		}
		GameObject launchBomb = UnityEngine.Object.Instantiate<GameObject>(this.bombPrefab, go.transform.position, go.transform.rotation, this.gm.projectileFolder.transform);
		Quaternion rotation = Quaternion.Euler(45f, go.transform.rotation.eulerAngles.y, 0f);
		// The jump, rotation and scale tweens all run for one second together. The bomb arcs with
		// a jump power of 60, tilts to 45 degrees pitch and shrinks to 0.2.
		launchBomb.transform.DOJump(pos, 60f, 1, 1f, false);
		launchBomb.transform.DORotateQuaternion(rotation, 1f);
		launchBomb.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 1f);
		// This one-second wait matches the tween length, so damage lands when the bomb arrives.
		yield return new WaitForSeconds(1f);
		go.SetActive(false);
		// Damage is centred on the target position and uses a fixed radius of 90, not
		// damageRadius.
		this.gm.aoeDamage(this.explosion, pos, 90f, out _, false, null, base.gameObject, 0f, true, false, 4, true, EnumType.ThreeTiersMapTarget.None);
		UnityEngine.Object.Destroy(launchBomb);
		yield break;
	}

	/// <summary>
	/// Places and shows the particle at pos and shows go again. It deals maxDamage through DoDamage
	/// and scales go to 1 over 0.1 seconds.
	/// </summary>
	private void OnExplode(Vector3 pos, GameObject go, ParticleSystem particle)
	{
		particle.transform.position = pos;
		particle.gameObject.SetActive(true);
		go.SetActive(true);
		this.gm.DoDamage(pos, "/Enemy", this.maxDamage, 2, 1, 0);
		go.transform.DOScale(1f, 0.1f);
	}

	public MissileTruckAttack()
	{
	}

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

	private int maxDamage = 250;

	private ALife life;

	/// <summary>
	/// Each DoAttack call increases this count. Its parity chooses between launchPoint1 (odd) and
	/// launchPoint2 (even).
	/// </summary>
	private int count;

	private bool isDead;
}
