using System.Collections.Generic;
using PathCreation;
using UnityEngine;
using UnityEngine.AI;
using rvgclone.Game.Scripts;

public class NPCController : MonoBehaviour
{
	[SerializeField]
	protected Animator animator;

	public NPCType npcType;

	[HideInInspector]
	public ALife life;

	[HideInInspector]
	public NavmeshMovement navmeshMovement;

	public int posIndex;

	public NPCState state;

	public bool isAttackedByPlayer;

	[HideInInspector]
	public SoldierSpawnInfo spawnInfo;

	private Transform playerT;

	/// <summary>
	/// Holds the state before the current one, so behaviour can return to it.
	/// </summary>
	[HideInInspector]
	public NPCState lastState;

	protected Vector3 lastPosition;

	protected float playerAttackDuration;

	protected int attackAnimHash;

	private IAttack attack;

	protected bool isDead;

	/// <summary>
	/// Static, so one array is shared by every NPC instance.
	/// </summary>
	private static readonly float[] points;

	[HideInInspector]
	public NavMeshAgent agent;

	[HideInInspector]
	public List<Vector3> pathPoints = new List<Vector3>();

	private int pathIndex;

	private bool isRunning;

	[SerializeField]
	private float attackRate = 1f;

	private ALife attackTarget;

	private float nextAttack;

	public float health
	{
		get { return life != null ? life.health : 0f; }
	}

	public bool IsRunning
	{
		get { return isRunning; }
		set
		{
			isRunning = value;
			if (agent != null && agent.isActiveAndEnabled)
			{
				agent.isStopped = !value;
			}
		}
	}

	public virtual void Awake()
	{
		life = GetComponent<ALife>();
		agent = GetComponent<NavMeshAgent>();
		attack = GetComponentInChildren<IAttack>();
	}

	private void Update()
	{
		// Fires at the target in the attack zone every attackRate seconds while both live.
		if (attackTarget != null && !isDead && attackTarget.WState == LifeState.ALIVE && Time.time >= nextAttack)
		{
			nextAttack = Time.time + attackRate;
			DoAttackNPC(attackTarget.transform.position);
		}
		// Walks the path: on reaching a point the agent heads for the next one.
		if (agent == null || pathIndex >= pathPoints.Count)
		{
			return;
		}
		if (Vector3.Distance(transform.position, pathPoints[pathIndex]) <= agent.stoppingDistance + 0.1f)
		{
			pathIndex++;
			if (pathIndex < pathPoints.Count)
			{
				SetDestination(pathPoints[pathIndex]);
			}
			else
			{
				IsRunning = false;
			}
		}
	}

	public void MoveToPoint(List<Vector3> points)
	{
		pathPoints = points;
		pathIndex = 0;
		if (pathPoints.Count > 0)
		{
			IsRunning = true;
			SetDestination(pathPoints[0]);
		}
	}

	// fromStart walks the whole path; otherwise the walk starts at the point nearest the NPC.
	// overrideAttack stops a running attack first.
	public void MoveToPoint(List<Transform> points, bool fromStart, NPCState newState, bool overrideAttack)
	{
		if (overrideAttack)
		{
			DisableAllAttack();
		}
		lastState = state;
		state = newState;
		List<Vector3> positions = new List<Vector3>();
		foreach (Transform point in points)
		{
			if (point != null)
			{
				positions.Add(point.position);
			}
		}
		if (!fromStart && positions.Count > 0)
		{
			int nearest = 0;
			for (int i = 1; i < positions.Count; i++)
			{
				if (Vector3.Distance(transform.position, positions[i]) < Vector3.Distance(transform.position, positions[nearest]))
				{
					nearest = i;
				}
			}
			positions.RemoveRange(0, nearest);
		}
		MoveToPoint(positions);
	}

	// Hit by an attacker: the damage is the attacker's attack power.
	public void TakeDamage(Transform attacker)
	{
		ALife attackerLife = attacker.GetComponent<ALife>();
		if (life != null && attackerLife != null)
		{
			life.Hit(attackerLife.Attributes.AttackPower);
		}
	}

	// Sends the NPC to movePos: to attack when its side has the upper hand, else to hold it.
	public void UnitTriggers(bool upperHand, Transform movePos)
	{
		lastState = state;
		state = upperHand ? NPCState.Attacking : NPCState.Ready;
		pathPoints = new List<Vector3>();
		IsRunning = true;
		SetDestination(movePos.position);
	}

	public void ExecuteAnim(PlayerAnimation anim)
	{
		if (animator != null)
		{
			animator.SetTrigger(anim.ToString());
		}
	}

	// The hook is where a dropped unit goes once it has landed.
	public void SetHookInfo(Hook hook)
	{
		IsRunning = true;
		SetDestination(hook.transform.position);
	}

	public virtual void Start()
	{
	}

	private void OnEnable()
	{
		if (life != null)
		{
			life.onHealthChange.AddListener(OnHealthChange);
		}
	}

	private void OnDisable()
	{
		if (life != null)
		{
			life.onHealthChange.RemoveListener(OnHealthChange);
		}
	}

	private void PlayerLevelUpEvent()
	{
	}

	public void DisableAttack()
	{
		attack.DisableAttack();
	}

	public void DoAttackNPC(Vector3 pos)
	{
		attack.DoAttack(pos);
	}

	// The attack zone's target; null when it leaves, which ends the attack.
	public void Attack(ALife target)
	{
		if (target == null && attackTarget != null && !isDead)
			DisableAttack();
		attackTarget = target;
	}

	public void AttackedByPlayer(Transform player)
	{
	}

	public void DisableAllAttack()
	{
		if (attack != null)
		{
			DisableAttack();
		}
	}

	/// <summary>
	/// Clears the player attack set up by AttackedByPlayer.
	/// </summary>
	protected void ClearPlayerAttack()
	{
	}

	protected void PlayerAttacked()
	{
	}

	// At no health the NPC dies once: it stops attacking and moving and plays its death.
	protected virtual void OnHealthChange()
	{
		if (life.health > 0f || isDead)
		{
			return;
		}
		isDead = true;
		lastState = state;
		state = NPCState.Dead;
		DisableAllAttack();
		DisableMovement();
		ExecuteAnim(PlayerAnimation.Dead);
		var ragdoll = GetComponentInChildren<Ragdoll>();
		if (ragdoll != null)
			ragdoll.ApplyForce(-transform.forward);
	}

	public void SetDestination(Vector3 position)
	{
		if (agent != null && agent.isActiveAndEnabled)
		{
			agent.SetDestination(position);
		}
	}

	public void SetNavAgent(bool value)
	{
		if (agent != null)
		{
			agent.enabled = value;
		}
	}

	public void DisableMovement()
	{
		IsRunning = false;
		SetNavAgent(false);
	}

	/// <summary>
	/// Currently returns null, not the serialized animator.
	/// </summary>
	public Animator GetAnimator()
	{
		return null;
	}

	public void SetPositionOnPath(PathCreator bezierPath)
	{
	}

	/// <summary>
	/// Static constructor for the shared points array; runs once per type.
	/// </summary>
	static NPCController()
	{
	}
}
