using UnityEngine;

// A particle stuck to a target: it follows the target and is removed once the target dies or goes.
public class StickyParticle : MonoBehaviour, IAdd<Transform>
{
    private Transform target;
    private ALife targetLife;
    private bool stuck;

    public void Add(Transform item)
    {
        target = item;
        targetLife = item.GetComponentInParent<ALife>();
        stuck = true;
        transform.SetParent(item, true);
    }

    public void RefreshStatus()
    {
        if (!stuck)
            return;
        bool targetGone = target == null || !target.gameObject.activeInHierarchy;
        bool targetDead = targetLife != null && targetLife.WState == LifeState.DEAD;
        if (targetGone || targetDead)
        {
            stuck = false;
            Destroy(gameObject);
        }
    }

    private void LateUpdate()
    {
        RefreshStatus();
    }
}
