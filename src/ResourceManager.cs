/*
 * Scene singleton that picks a random wood sound clip.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance;

    [SerializeField] private AudioClip[] woodClips = new AudioClip[0];

    private void Awake()
    {
        Instance = this;
    }

    public AudioClip GetRandomWoodClip()
    {
        if (woodClips.Length == 0)
            return null;

        // Random.Range with int bounds excludes the maximum, so the index stays in range.
        return woodClips[Random.Range(0, woodClips.Length)];
    }
}
