using UnityEngine;

// A fighter's weapon effects. The Destroy calls remove another fighter's rocket or flame, never
// this fighter's own.
public class FireController : MonoBehaviour
{
    public GameObject Rocket;
    public GameObject Flame;

    public void DestroyBazooka(GameObject rocket)
    {
        if (rocket != null && rocket != Rocket)
            Destroy(rocket);
    }

    public void DestroyFlame(GameObject flame)
    {
        if (flame != null && flame != Flame)
            Destroy(flame);
    }
}
