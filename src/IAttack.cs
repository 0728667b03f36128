using UnityEngine;

public abstract class IAttack : MonoBehaviour
{
	[SerializeField]
	protected LayerMask attackMask;

	[SerializeField]
	protected string attackTag;

	[SerializeField]
	protected float attackStopDistance;

	protected NPCController controller;

	/// <summary>
	/// private protected means only subclasses in this same assembly can see it.
	/// </summary>
	private protected int colFound;

	protected Animator animator;

	protected int attackLayer;

	protected NavmeshMovement navmeshMovement;

	protected float initStopDistance;

	public enum States
	{
		Walking,
		Attacking
	}

	[SerializeField]
	protected GameObject visual;

	// Degrees per second the turret turns; targetAngle counts down at this speed.
	[SerializeField]
	protected float turnSpeed = 180f;

	protected ALife alife;

	protected ALife currentTarget;

	protected GameObject currentParticle;

	protected AudioSource offsiveSfx;

	protected States state;

	protected string targetTag;

	protected Vector3 targetPos;

	protected Vector3 attackPosition;

	protected float targetAngle;

	protected int attackCount;

	protected int curAttackGUIDE;

	protected bool isDead;

	protected bool shoot;

	protected GameManager gm
	{
		get { return GameManager.Instance; }
	}

	public abstract void CallTriggerEnter(Collider other);

	public abstract void CallTriggerExit(Collider other);

	public virtual void DoAttack(Vector3 position)
	{
	}

	public virtual void DisableAttack()
	{
	}

	protected string GetTag()
	{
		return alife != null ? alife.tag : tag;
	}

	// Offensive actions (and their sounds) are only on while this attacker is alive and active.
	protected bool CheckOffensiveSoundEnable()
	{
		if (isDead || !isActiveAndEnabled)
		{
			return false;
		}
		return alife == null || alife.WState != LifeState.DEAD;
	}

	// The delay is the pause the caller is about to make; a dead or disabled attacker breaks
	// instead of making it.
	protected bool PassDelayAndBreak(float delay)
	{
		return !CheckOffensiveSoundEnable();
	}

	protected virtual void Start()
	{
		alife = GetComponentInParent<ALife>();
		controller = GetComponentInParent<NPCController>();
	}

	protected virtual void Update()
	{
		if (targetAngle > 0f)
		{
			targetAngle = Mathf.Max(0f, targetAngle - turnSpeed * Time.deltaTime);
		}
	}

	// The unit that entered the attack zone becomes the target, and the unit attacks it until it leaves.
	private void OnTriggerEnterFromChild(Collider other)
	{
		currentTarget = other.GetComponentInParent<ALife>();
		CallTriggerEnter(other);
		if (controller != null)
			controller.Attack(currentTarget);
	}

	private void OnTriggerExitFromChild(Collider other)
	{
		if (controller != null)
			controller.Attack(null);
		CallTriggerExit(other);
	}
}
