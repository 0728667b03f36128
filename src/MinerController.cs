using UnityEngine;
using UnityEngine.AI;

// A base miner walks to its rock while its bag is empty and back to its idle spot to unload once
// it is full.
public class MinerController : MonoBehaviour
{
    public bool IsAllowedForUnload;

    private NavMeshAgent agent;
    private Transform target;
    private Vector3 idlePosition;
    private int fill;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        idlePosition = transform.position;
    }

    public void SetNewIdleAndTarget(Transform t)
    {
        idlePosition = transform.position;
        target = t;
        MoveOn();
    }

    public void SetFillOutside(int v)
    {
        fill = v;
        IsAllowedForUnload = fill > 0;
        MoveOn();
    }

    private void MoveOn()
    {
        if (agent == null || !agent.enabled) return;

        if (fill > 0)
            agent.SetDestination(idlePosition);
        else if (target != null)
            agent.SetDestination(target.position);
    }
}
