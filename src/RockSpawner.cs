/*
 * Spawns a copy of a prefab at a given position and rotation after a delay read from PlayerPrefs.
 * A static singleton lets other code request spawns.
 */
using System.Collections;
using UnityEngine;

public class RockSpawner : MonoBehaviour
{
    public static RockSpawner Instance;
    public GameObject prefab;

    void Awake()
    {
        Instance = this;
    }

    public void SpawnRock(Vector3 pos, Quaternion rot)
    {
        StartCoroutine(SpawnWithDelay(pos, rot));
    }

    private IEnumerator SpawnWithDelay(Vector3 pos, Quaternion rot)
    {
        // Uses 2 seconds when the key has never been saved.
        yield return new WaitForSeconds(PlayerPrefs.GetFloat("deltaRockSpawnTime", 2));

        // Instantiate at explicit position
        Instantiate(prefab, pos, rot);
    }
}
