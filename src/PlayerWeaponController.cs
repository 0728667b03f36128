/*
 * Runs the player's gun and jackhammer. OnEnable subscribes to input fire and stop events,
 * front-collider triggers, rock-depositor callbacks and the auto-gun state exit, and OnDisable
 * removes each of them. PlayerController calls ReadyForAttack when a target is in reach. That path
 * goes through ReadyForMine, which rolls currentDamage and sets the "ReadyForAttack" trigger.
 * FireBulletCallback, reached directly or through JackHammerAnimCallback, then spends that damage
 * on the front collider's nearest enemy. The animator's ForceRun bool is set true when firing
 * stops and false when firing starts.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;

public class PlayerWeaponController : MonoBehaviour
{
	/// <summary>
	/// Raised only through SetCurrentGun, with true on auto-gun state exit and false when firing or
	/// readying an attack.
	/// </summary>
	public event Action<bool> OnShowWeapon;
	
	public Transform JackHammer { get { return jackHammer; } private set { jackHammer = value; } }
	public Transform GunPoint { get { return gunPoint; } }
	/// <summary>
	/// Null whenever the front collider has no nearest enemy. PlayerController reads this to choose
	/// its hitTarget.
	/// </summary>
	public IRecivedDamage NearestEnemy { get { return frontCollider.nearestEnemy; } }
	[SerializeField] Transform gunPoint;
	[SerializeField] private Transform jackHammer;

	public Animator animator;
	[SerializeField] FrontCollider frontCollider;
	[SerializeField] PlayerRockDepositor rockDepositor;
	[SerializeField] BaseGun[] guns;
	[Space]
	[SerializeField] SkinGunIdleRotation[] idleGunRotation;
	[SerializeField] ParticleSystem checkGunParticle;
	[HideInInspector]
	public int colFound;
	/// <summary>
	/// Index into guns. Nothing in this class assigns it, so it stays at its default of 0.
	/// </summary>
	int currentGun;
	float currentDamage;
	Vector3[] shootRotations;
	/// <summary>
	/// In rare-AI mode the component switches itself off until the RARE_AI_APPLIED pref is 1, which
	/// also runs OnDisable and drops the subscriptions.
	/// </summary>
	void Start()
	{
		if (GM.shared.user.isRareAi)
		{
			if(PlayerPrefs.GetInt(TypeID.RARE_AI_APPLIED.ToString()) == 0)
			{
				enabled = false;

			}
		}
	}
	void OnEnable()
	{
		EventsController.OnAutoGunStateExit += EventsController_OnAutoGunStateExit;
		InputManager.OnStopFire += StopFireWeapon;
		InputManager.OnFireWeapon += FireWeapon;
		checkGunParticle.gameObject.SetActive(false);
		animator.SetBool("ForceRun", false);
		
		frontCollider.OnTriggerEnterFromFront += OnTriggerEnterFromChild;
		frontCollider.OnTriggerExitFromFront += OnTriggerExitFromChild;
		rockDepositor.OnUseRock += UseRockCallback;
		rockDepositor.OnDisableInput += OnInputDisable;
	}

	void EventsController_OnAutoGunStateExit(Animator myAnimator)
	{
		SetCurrentGun(true);
	}
	
	void OnDisable()
	{
		EventsController.OnAutoGunStateExit -= EventsController_OnAutoGunStateExit;
		InputManager.OnStopFire -= StopFireWeapon;
		InputManager.OnFireWeapon -= FireWeapon;
		frontCollider.OnTriggerEnterFromFront -= OnTriggerEnterFromChild;
		frontCollider.OnTriggerExitFromFront -= OnTriggerExitFromChild;
		rockDepositor.OnUseRock -= UseRockCallback;
		rockDepositor.OnDisableInput -= OnInputDisable;
		guns[currentGun].gun.gameObject.SetActive(false);
		JackHammer.gameObject.SetActive(false);
		animator.SetBool("isHammering", false);
		checkGunParticle.gameObject.SetActive(false);
	}

	void UseRockCallback()
	{
	}

	/// <summary>
	/// With input disabled, no rock collision, and the help journey's last panel shown, it plays
	/// the check particle, starts hammering and fires "IsStart", then returns early. Otherwise obj
	/// is mirrored into isHammering.
	/// </summary>
	void OnInputDisable(bool obj)
	{
		if (obj && !rockDepositor.IsCollideRock() &&
		    (UIManager.Instance.Exists(TypeID.HelpJourneyScreen) && UIScreenJourney.instance.isHelpLastPanelShown))
		{
			if(checkGunParticle != null)
				checkGunParticle.Play();
			animator.SetBool("isHammering", true);
			animator.SetTrigger("IsStart");
			return;
		}

		if (obj)
		{
			if(checkGunParticle != null)
				checkGunParticle.Stop(true);
		}	
		if(animator != null)
			animator.SetBool("isHammering", obj);
	}

	void SetCurrentGun(bool enable)
	{
		if (OnShowWeapon != null)
			OnShowWeapon(enable);
	}

	void DamageLevelUp()
	{
		guns[currentGun].DamageLevelUp();
	}

	void ArmorLevelUp()
	{
	}

	/// <summary>
	/// The current mine is hit only while its collider is still enabled. FireBulletCallback runs on
	/// every call either way.
	/// </summary>
	void JackHammerAnimCallback()
	{
		var mine = GameLoopControllerScript.instance.CurrentMineTransform;
		if (mine != null && mine.GetComponent<Collider>().enabled)
			mine.GetComponent<RockController>().HitByAxe(GetComponent<Collider>());
		FireBulletCallback();
	}
	
    [Button]
	void FireWeapon()
	{
		if (!enabled) return;

		SetCurrentGun(false);
		
		animator.SetBool("ForceRun", false);
		
		// The fire particle is restarted from time 0 only when its main module loops.
		if(guns[currentGun].fireParticle.main.loop)
		{
			guns[currentGun].fireParticle.gameObject.SetActive(true);	
			guns[currentGun].fireParticle.time = 0;
			guns[currentGun].fireParticle.Play();
		}
	}

	[Button]
	void Upgrade()
	{
		DamageLevelUp();
	}

	public void SetLocalMuzzlePos(Vector3 pos)
	{
		gunPoint.localPosition = pos;
	}

	public void StopFireWeapon()
	{
		animator.SetBool("ForceRun", true);
		guns[currentGun].fireParticle.gameObject.SetActive(false);
		
	}

	/// <summary>
	/// With no nearest enemy or an empty hitList it only hides the hammer. Targets on layer 9 are
	/// hit directly with the hammer, and any other layer gets a bullet.
	/// </summary>
	void FireBulletCallback()
	{
		if (!enabled) return;

		var nearest = frontCollider.nearestEnemy;

		if (nearest == null || frontCollider.hitList.Count == 0)
		{
			JackHammer.gameObject.SetActive(false);
			return;
		}

		var hitTarget = nearest.GetLife();

		if (hitTarget.gameObject.layer != 9)
		{
			var target = hitTarget.transform.position;
			// The aim point is flattened to the muzzle's height, so an enemy at (4, 0, 7) with the
			// gun point at y 1.2 is fired at through (4, 1.2, 7).
			target.y = gunPoint.transform.position.y;
			guns[currentGun].FireBullet(target, frontCollider.hitList.ToArray(), currentDamage);
		}
		else
		{
			JackHammer.gameObject.SetActive(true);
			guns[currentGun].gun.gameObject.SetActive(false);
			animator.SetBool("isHammering", true);
			hitTarget.Hit(currentDamage);
		}
		
		guns[currentGun].fireParticle.Stop();
	}

	void OnTriggerEnterFromChild(Collider other)
	{
		var life = other.GetComponent<IRecivedDamage>();
		if (life != null)
		{
			colFound++;

			if (life.GetLife().WState == LifeState.DEAD)
			{
				colFound--;
				return;
			}
		}
	}

	void OnTriggerExitFromChild(Collider other)
	{
		var life = other.GetComponent<IRecivedDamage>();
		if (life != null)
		{
			colFound--;
		}
	}

	/// <summary>
	/// Called from PlayerController each in-reach frame and from its 3-second coroutine. It stops
	/// firing, and if the gun is showing it raises OnShowWeapon(false). Then it goes on to
	/// ReadyForMine when an enemy is nearest, or clears isHammering otherwise.
	/// </summary>
	public void ReadyForAttack()
	{
		StopFireWeapon();
		if (guns[currentGun].gun.gameObject.activeInHierarchy)
		{
			SetCurrentGun(false);
			animator.SetBool("ForceRun",false);
		}
		var life = frontCollider.nearestEnemy;
		if(life!=null)
		{
			if(guns[currentGun].gun.gameObject.activeInHierarchy)
				GetComponent<PlayerController>().animator.SetBool("ForceRun",false);
			ReadyForMine();
		}
		else
		{
			animator.SetBool("isHammering",false);
		}
	}

	void ReadyForMine()
	{
		StopFireWeapon();
		if (guns[currentGun].gun.gameObject.activeInHierarchy)
		{
			SetCurrentGun(false);
			guns[currentGun].gun.gameObject.SetActive(true);
		}
		animator.SetBool("isHammering",false);
		// The gun's base damage and a random factor from 2.0 to 3.0 go to
		// GameManagerScript.CalculateDamage. The result is kept until the next FireBulletCallback.
		currentDamage = GameManagerScript.CalculateDamage(guns[currentGun].currentDamage, UnityEngine.Random.Range(2.0f, 3.0f), true);
		animator.SetTrigger("ReadyForAttack");
	}

	void OnTriggerEnter(Collider other)
	{
		// Triggers are ignored while this component is the game loop's currentClaimer.
		if(GameLoopControllerScript.instance.currentClaimer == this)
			return;
	
		// Layer 11 contacts stop firing, hide the gun if shown, and bring out the jackhammer.
		if (other.gameObject.layer == 11)
		{
			StopFireWeapon();
			if (guns[currentGun].gun.gameObject.activeInHierarchy)
			{
				SetCurrentGun(false);
				animator.SetBool("ForceRun",false);
			}
			JackHammer.gameObject.SetActive(true);

			// The rock the player walks into shakes and is the one the hammer mines.
			var rock = other.GetComponent<RockController>();
			if (rock != null)
			{
				rock.CollideWithPlayer(transform.position, GetComponent<Collider>());
				GameLoopControllerScript.instance.CurrentMineTransform = rock.transform;
			}
		}
	}
}
