using UnityEngine;

// The ground area around a set of bases: a circle on x/z around their centre that reaches the
// farthest base.
public class BufferZone
{
    private readonly Vector3 center;
    private readonly float radius;

    public BufferZone(ALife[] bases)
    {
        int count = 0;
        foreach (ALife life in bases)
        {
            if (life == null)
                continue;
            center += life.transform.position;
            count++;
        }
        if (count > 0)
            center /= count;
        foreach (ALife life in bases)
        {
            if (life != null)
                radius = Mathf.Max(radius, Vector3.Distance(center, life.transform.position));
        }
    }

    public Vector3 GetRandomPosition
    {
        get
        {
            float angle = Random.Range(0f, 2f * Mathf.PI);
            float distance = radius * Mathf.Sqrt(Random.value);
            return center + new Vector3(Mathf.Cos(angle) * distance, 0f, Mathf.Sin(angle) * distance);
        }
    }
}
