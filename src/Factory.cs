/*
 * Holds one build-step particle system and one build-complete particle system. Each getter moves
 * that single shared instance to the given position and returns it, so callers reuse it rather
 * than get a copy.
 */
using DG.Tweening;
using UnityEngine;

[DefaultExecutionOrder(-50)]
public class Factory : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The execution order of -50 runs this Awake ahead of default-order scripts.
	/// </summary>
	public static Factory Instance;

	[SerializeField]
	private ParticleSystem buildStepParticle;

	[SerializeField]
	private ParticleSystem buildCompleteParticle;

	private void Awake()
	{
		Instance = this;
	}

	public ParticleSystem GetBuildStepParticle(Vector3 pos)
	{
		buildStepParticle.transform.position = pos;
		return buildStepParticle;
	}

	public ParticleSystem GetBuildCompleteParticle(Vector3 pos)
	{
		buildCompleteParticle.transform.position = pos;
		return buildCompleteParticle;
	}
}
