using DG.Tweening;
using UnityEngine;

/// <summary>
/// Runs before default-order scripts, so other Awake methods can use Instance once this Awake
/// assigns it.
/// </summary>
[DefaultExecutionOrder(-50)]
public class Factory : MonoBehaviour
{
	public static Factory Instance;

	[SerializeField]
	private ParticleSystem buildStepParticle;

	[SerializeField]
	private ParticleSystem buildCompleteParticle;

	private void Awake()
	{
	}

	/// <summary>
	/// Currently returns null; callers must handle a null particle.
	/// </summary>
	public ParticleSystem GetBuildStepParticle(Vector3 pos)
	{
		return null;
	}

	public ParticleSystem GetBuildCompleteParticle(Vector3 pos)
	{
		return null;
	}
}
