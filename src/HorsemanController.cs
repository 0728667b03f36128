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
	}

	/// <summary>
	/// Exposed as an inspector button so the destination can be set while testing.
	/// </summary>
	[Button]
	public void SetDestination()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Hooked to the ALife health change while enabled.
	/// </summary>
	private void OnHealthChange()
	{
	}

	private void Update()
	{
	}
}
