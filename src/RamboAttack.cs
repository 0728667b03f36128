/*
 * Drives a minigun attack. DoAttack ignores a zero target and any call made while already
 * Attacking. Otherwise, if CheckOffensiveSoundEnable passes, it plays the firing sound and FireGun
 * picks a random point on a unit with the target tag for the AutoGun. If no such point is found,
 * the state goes back to Walking and the attack is disabled.
 */
using UnityEngine;

public class RamboAttack : IAttack
{
	protected override void Start()
	{
		base.Start();
		this.targetTag = this.gm.GetTankTargetTag(this.GetTag());
		this.miniGun.onFireBulletDone += this.FireBulletCallback;
	}

	private void FireBulletCallback()
	{
	}

	public override void DisableAttack()
	{
		base.DisableAttack();
		this.StopAllCoroutines();
		this.miniGun.DisableGun();
	}

	private void FireGun(Vector3 pos)
	{
		this.attackPosition = this.gm.RandomPositionOnUnitCorpus(this.targetTag, "Untagged");
		// A zero vector from RandomPositionOnUnitCorpus counts as "no target found".
		if (this.attackPosition.x == 0f && this.attackPosition.y == 0f && this.attackPosition.z == 0f)
		{
			this.state = IAttack.States.Walking;
			this.DisableAttack();
			return;
		}
		this.shoot = true;
		this.miniGun.targetPos = this.attackPosition;
		this.miniGun.EnableGun();
	}

	public override void DoAttack(Vector3 position)
	{
		base.DoAttack(position);
		if (position.x == 0f && position.y == 0f && position.z == 0f)
		{
			return;
		}
		// This guard stops a second call from restarting the gun while an attack is running.
		if (this.state == IAttack.States.Attacking)
		{
			return;
		}
		if (this.curAttackGUIDE == 0)
		{
			this.curAttackGUIDE = ++this.attackCount;
		}
		this.state = IAttack.States.Attacking;
		if (!this.CheckOffensiveSoundEnable())
		{
			return;
		}
		this.alife.PlaySoundWhenFiring();
		// FireGun ignores its argument and chooses its own point on a tagged unit.
		this.FireGun(position);
	}

	public override void CallTriggerEnter(Collider other)
	{
	}

	public override void CallTriggerExit(Collider other)
	{
	}

	[SerializeField]
	private AutoGun miniGun;
}
