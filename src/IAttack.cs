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

	public abstract void CallTriggerEnter(Collider other);

	public abstract void CallTriggerExit(Collider other);

	public abstract void DoAttack(Vector3 position);

	public abstract void DisableAttack();

	protected virtual void Start()
	{
	}

	private void OnTriggerEnterFromChild(Collider other)
	{
	}

	private void OnTriggerExitFromChild(Collider other)
	{
	}
}
