/*
 * Shows the base's boss on request; without an assigned boss, nothing happens.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
    [SerializeField] private GameObject boss;

    public void EnableBoss()
    {
        if (boss != null)
            boss.SetActive(true);
    }
}
