using PathCreation;
using UnityEngine;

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

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void PlayerLevelUpEvent()
	{
	}

	public void DisableAttack()
	{
	}

	public void DoAttackNPC(Vector3 pos)
	{
	}

	public void AttackedByPlayer(Transform player)
	{
	}

	public void DisableAllAttack()
	{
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

	protected virtual void OnHealthChange()
	{
	}

	public void SetDestination(Vector3 position)
	{
	}

	public void SetNavAgent(bool value)
	{
	}

	public void DisableMovement()
	{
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
