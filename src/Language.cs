/*
 * Scene singleton holding display text; the instance that wakes last becomes current.
 */
using UnityEngine;

public class Language : MonoBehaviour
{
    public static Language Instance;

    public string NO_THANKS = "NO, THANKS";

    private void Awake()
    {
        Instance = this;
    }
}
