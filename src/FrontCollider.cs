/*
 * Tracks which damage receivers are inside a trigger in front of the player, and which of them is
 * nearest. Entering adds a receiver once and leaving removes it. Both then rebuild the nearest and
 * raise their event with the collider. RefreshNearest also runs every frame, dropping receivers
 * whose life is missing or dead before it measures distances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Trigger in front of the player: keeps the living damage receivers inside it and the nearest one.
public class FrontCollider : MonoBehaviour
{
    public event Action<Collider> OnTriggerEnterFromFront;
    public event Action<Collider> OnTriggerExitFromFront;

    public List<IRecivedDamage> hitList = new List<IRecivedDamage>();
    public IRecivedDamage nearestEnemy;

    private void OnTriggerEnter(Collider other)
    {
        var receiver = other.GetComponent<IRecivedDamage>();
        if (receiver != null && !hitList.Contains(receiver))
            hitList.Add(receiver);
        RefreshNearest();
        OnTriggerEnterFromFront?.Invoke(other);
    }

    private void OnTriggerExit(Collider other)
    {
        var receiver = other.GetComponent<IRecivedDamage>();
        if (receiver != null)
            hitList.Remove(receiver);
        RefreshNearest();
        OnTriggerExitFromFront?.Invoke(other);
    }

    private void Update()
    {
        RefreshNearest();
    }

    private void RefreshNearest()
    {
        // Pruning first guarantees GetLife() is non-null in the distance loop below.
        hitList.RemoveAll(r =>
        {
            ALife life = r.GetLife();
            return life == null || life.WState == LifeState.DEAD;
        });

        // Reset on each pass, so with an empty list nearestEnemy stays null.
        nearestEnemy = null;
        float nearestDistance = float.MaxValue;
        foreach (var receiver in hitList)
        {
            float distance = Vector3.Distance(receiver.GetLife().transform.position, transform.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestEnemy = receiver;
            }
        }
    }
}
