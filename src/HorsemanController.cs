/*
 * Steers a NavMeshAgent toward a target transform, setting the destination again each frame so it
 * follows a moving target. When the attached ALife reports death, it halts the agent and plays the
 * death animation.
 */
using UnityEngine;
using UnityEngine.AI;

public class HorsemanController : MonoBehaviour
{
	public Animator animator;

	public NavMeshAgent agent;

	public Transform fakeFeet;

	public Transform target;

	private ALife life;

	private void Awake()
	{
		// Needs an ALife on this object, because OnEnable and OnDisable subscribe through it.
		life = GetComponent<ALife>();
	}

	[Button]
	public void SetDestination()
	{
		agent.SetDestination(target.position);
	}

	private void OnEnable()
	{
		life.onHealthChange.AddListener(OnHealthChange);
	}

	private void OnDisable()
	{
		life.onHealthChange.RemoveListener(OnHealthChange);
	}

	private void OnHealthChange()
	{
		// A dead horseman stops where it is and follows no more.
		if (life.WState == LifeState.DEAD)
		{
			agent.isStopped = true;
			animator.SetTrigger("Dead");
			// Disabling the component ends the per-frame destination updates and runs OnDisable,
			// which removes the listener.
			enabled = false;
		}
	}

	private void Update()
	{
		if (target != null)
		{
			SetDestination();
		}
	}
}
