using System;
using System.Collections;
using System.Collections.Generic;
using _Project.Scripts.GamePlay.Services;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : MonoBehaviour
{
	[SerializeField] Joystick joystick;
	public Animator animator;
	[SerializeField] UIHealth uIHealth;
	[SerializeField] ParticleSystem playerHealthParticle;
	[SerializeField] ParticleSystem playerWalkParticle;
	[SerializeField] Transform enemyTarget;
	[SerializeField] GameObject reviviePortal;
	
	private JoystickMovement joystickMovement;
	private PlayerWeaponController playerWeapon;
	
	private ALife life;
	
	private bool disabled = true;
	
	private ALife hitTarget;

	private bool moving;
	
	public Camera MainCamera
	{
		get
		{
			if (CameraManager.Instance != null && CameraManager.Instance.CurrentCamera != null)
				return CameraManager.Instance.CurrentCamera;
			return Camera.main;
		}
	}

	// enemyTarget is the player's aim point: it is put back on the weapon's muzzle.
	public void ResetGunLine()
	{
		if (enemyTarget == null || playerWeapon == null || playerWeapon.GunPoint == null)
			return;
		enemyTarget.position = playerWeapon.GunPoint.position;
		enemyTarget.rotation = playerWeapon.GunPoint.rotation;
	}

	internal void UpdateAnimator(Animator newAnimator)
	{
		animator = newAnimator;
	}

	void Awake()
	{
		// ReturnHomeMarker finds the player (and its camera) through the container.
		Ioc.BindToInstance(this);
		playerHealthParticle.Stop();
		playerWalkParticle.Stop();
		
		joystickMovement = GetComponent<JoystickMovement>();
		playerWeapon = GetComponent<PlayerWeaponController>();
		
		life = GetComponent<ALife>();
		life.healthController.OnHealthChange += OnHealthChange;
		life.healthController.OnInvalidMove += LockPlayerHealth;
		life.healthController.OnRegenHealth += UnlockPlayerHealth;
	}

	public void Start()
	{
		GM.shared.journeyManager.onSpawnPlayer?.Invoke();
		
		animator.transform.parent = transform.Find("PlayerCustomizationParent");
		
		uIHealth.Init(life.healthController);
		Timer.Instance.ScheduleTimer(() =>
		{
			StartCoroutine(StartAttacking());
		},1.7f);
	}

	IEnumerator StartAttacking()
	{
		var wait = new WaitForSeconds(3f);
		while (true)
		{
			if(hitTarget != null)
			{
				var distance = Vector3.Distance(hitTarget.transform.position, transform.position);
				var nav = GetComponent<NavMeshAgent>();
				if(nav != null)
					nav.stoppingDistance = 3f;
				if (distance <= 3f)
				{
					playerWeapon.ReadyForAttack();
					if (hitTarget.WState == LifeState.DEAD)
						hitTarget = null;
				}
			}

			yield return wait;
		}
	}

	void Update()
	{
		float z = joystick.Vertical;
		float x = joystick.Horizontal;

		// Moving the stick stops the fire and runs; letting it go fires.
		if ((x != 0 || z != 0) != moving)
		{
			moving = !moving;
			if (moving)
				InputManager.RaiseStopFire();
			else
				InputManager.RaiseFireWeapon();
		}
		
		if (IsRunningBase.NetworkMyRunningBase != null && IsRunningBase.NetworkMyRunningBase.DoIhaveRunningBase())
			x = 1f;
		
		if (GameLoopControllerScript.instance.IsAttackState && hitTarget != null && hitTarget.WState == LifeState.DEAD)
		{
			hitTarget = null;
		}
		
		if (GameLoopControllerScript.instance.IsAttackState && hitTarget == null && playerWeapon.NearestEnemy != null)
			hitTarget = playerWeapon.NearestEnemy.GetLife();
		
		if (GameLoopControllerScript.instance.IsAttackState && hitTarget != null)
		{
			if(enemyTarget != null)
			{
				var distance = Vector3.Distance(hitTarget.transform.position, transform.position);
				if(distance > 3f)
				{
					var nav = GetComponent<NavMeshAgent>();
					if(nav != null)
						nav.stoppingDistance = joystickMovement.stoppingDistance;
					Vector3 movementDir = hitTarget.transform.position - transform.position;
					joystickMovement.setMovementDir(new Vector2(movementDir.x,movementDir.z));	
				}
				else
				{
					var nav = GetComponent<NavMeshAgent>();
					if(nav != null)
					{
						nav.stoppingDistance = 3f;
					}
					
					Vector3 directionToTarget = (hitTarget.transform.position - transform.position).normalized;
					directionToTarget.y = 0;
					transform.rotation = Quaternion.LookRotation(directionToTarget);
					Vector2 localOutput = Vector2.zero;
					localOutput.x = Vector3.Dot(transform.right, directionToTarget);
					localOutput.y = Vector3.Dot(transform.forward, directionToTarget);
					z = localOutput.y;
					x = localOutput.x;
					animator.SetFloat("X", x);
					animator.SetFloat("Z", z);

					if (WebRequestManager.ToBoolean(PlayerPrefs.GetInt("IsAttackAir", 0)))
					{
						animator.SetTrigger("Shoot");
					}

					if(distance <= (life.Attributes.Reach+2f))
					{
						playerWeapon.ReadyForAttack();
						if (hitTarget.WState == LifeState.DEAD)
							hitTarget = null;	
					}
				}
			}
		}
		else
		{
			if(uIHealth != null)
				uIHealth.currentPower = life.Attributes.AttackPower;
			joystickMovement.setMovementDir(new Vector2(x, z));
		}
		
		//JackHammer will be turn off if player is in run mode
		if ((x != 0 || z!=0) && ((PlayerPrefs.GetInt("JackHammerPurchased") == 1) || (PlayerPrefs.GetInt("firstTimeTutorial") == 0 && SceneManager.Instance.GetActiveSceneName().Equals("World02"))))
		{
			animator.SetBool("isHammering", false);
		}

		if (joystick.isActiveAndEnabled)
		{
			animator.SetFloat("X", x);
			animator.SetFloat("Z", z);
		}
		
		//Shifting animation from walk to run
		if (x == 0 && z == 0)
		{
			if (!playerWalkParticle.isStopped)
			{
				var main = playerWalkParticle.main;
				main.loop = false;
			}

			animator.SetBool("isWalk", false);
			animator.SetBool("isHammering", false);
		}

		if(joystickMovement.getRunning() && Mathf.Max(Mathf.Abs(x), Mathf.Abs(z)) == 0)
		{
			animator.SetBool("isWalk", false);
			animator.SetBool("isHammering", false);
		}

		if (GM.shared.user.isRareAi)
		{
			if ((z != 0 || x != 0) && playerWalkParticle.isStopped)
			{
				var main = playerWalkParticle.main;
				main.loop = true;
				playerWalkParticle.time = 0;
				playerWalkParticle.Play();
			}
		}
		else
		{
			if (joystickMovement.getRunning() && Mathf.Max(Mathf.Abs(x), Mathf.Abs(z)) > 0 && playerWalkParticle.isStopped)
			{
				var main = playerWalkParticle.main;
				main.loop = true;
				playerWalkParticle.time = 0;
				playerWalkParticle.Play();
			}
		}
	}

	private void OnEnable()
	{
		if (GM.shared.user.isRareAi)
		{
			enabled = PlayerPrefs.GetInt(TypeID.RARE_AI_APPLIED.ToString()) == 1;
			if (enabled)
			{
				GM.shared.playerController = this;
				GM.shared.playerHealth = uIHealth;
			}
		}
		else
		{
			GM.shared.playerController = this;
			GM.shared.playerHealth = uIHealth;
		}
		
		if (enabled)
		{
			disabled = false;
			Timer.Instance.ScheduleTimer(() =>
			{
				if(gameObject.activeInHierarchy)
					ShowWeapon(true);
			},0.8f);
			GM.shared.CallMessage("ArmorLevelUp",TypeID.PlayerArmor);
			GM.shared.ArmorLevelUp(2);
			EventsController.OnPlayerLevelUpEvent += PlayerLevelUpEvent;
			EventsController.OnPlayerReviveEvent += PlayerReviveEvent;
			EventsController.OnPlayerTowerFallEvent += PlayerTowerFall;
			EventsController.OnPlayerHealEvent += PlayerHealEvent;
			
			SpawnAutoGun.LocalSpawnAutoGun.OnShowWeapon = null;
			SpawnAutoGun.LocalSpawnAutoGun.OnShowWeapon = ShowWeapon;
		}
	}
	
	private void UnlockPlayerHealth()
	{
	}

	private void LockPlayerHealth()
	{
	}
	
	private void OnDisable()
	{
		// enabled already reads false when the component itself is switched off.
		if (!disabled)
		{
			if (GameLoopControllerScript.instance != null) {
				if (GameLoopControllerScript.instance.IsAttackState)
					GameLoopControllerScript.instance.Reset ();
			}
			disabled = true;
			EventsController.OnPlayerLevelUpEvent -= PlayerLevelUpEvent;
			EventsController.OnPlayerReviveEvent -= PlayerReviveEvent;
			EventsController.OnPlayerTowerFallEvent -= PlayerTowerFall;
			EventsController.OnPlayerHealEvent -= PlayerHealEvent;
		}
	}

	private void OnDestroy()
	{
		Ioc.Unbind<PlayerController>();
	}

	public void DoTeleport(Vector3 position)
	{
#if UNITY_IOS
			var teleportTransform = transform.Find("PlayerCustomizationParent/Hips/TeleportTransform_IOsMatBased");

#else
		var teleportTransform = transform.Find("PlayerCustomizationParent/Hips/TeleportTransform_IOsMatBased (1)");
#endif
		teleportTransform.gameObject.SetActive(true);
		GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
		transform.position = position;
		Timer.Instance.ScheduleTimer(() =>
		{
			if (teleportTransform != null)
			{
				GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
				teleportTransform.gameObject.SetActive(false);
			}
		},1f);
		

	}

	private void ShowWeapon(bool enable)
	{
		playerWeapon.StopFireWeapon();
	}
	
	
	private void ArmorLevelUp()
	{
	}
	
	private void PlayerReviveEvent()
	{
		GM.shared.CallMessage("CallChestEvent",TypeID.PlayerRevive);
	}

	private void PlayerTowerFall()
	{
		GM.shared.CallMessage("CallFallEvent",TypeID.PlayerTowerFall);
	}

	private void PlayerHealEvent()
	{
		GM.shared.CallMessage("CallWoodEvent",TypeID.PlayerHealEvent);
	}

	private void PlayerLevelUpEvent()
	{
		PlayerPrefs.SetInt("PlayerLevel", PlayerPrefs.GetInt("PlayerLevel") + 1);
	}

	private void OnHealthChange()
	{
	}
}
