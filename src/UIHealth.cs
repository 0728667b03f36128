using UnityEngine;

// Health bar: the fill transform is scaled on x to the health percentage of the ALife it shows.
public class UIHealth : MonoBehaviour
{
    public float currentPower;
    [SerializeField] private Transform fill;

    private HealthController healthController;

    public void Init(HealthController hc)
    {
        if (healthController != null)
            healthController.OnHealthChange -= Refresh;
        healthController = hc;
        healthController.OnHealthChange += Refresh;
        Refresh();
    }

    public void ResetInfo()
    {
        // A bar that was never given a controller shows the ALife it sits on or under.
        if (healthController == null)
        {
            var life = GetComponentInParent<ALife>();
            if (life != null)
            {
                Init(life.healthController);
                return;
            }
        }
        Refresh();
    }

    private void OnDestroy()
    {
        if (healthController != null)
            healthController.OnHealthChange -= Refresh;
    }

    private void Refresh()
    {
        float percentage = healthController != null ? healthController.Percentage : 1f;
        fill.localScale = new Vector3(percentage, 1f, 1f);
    }
}
