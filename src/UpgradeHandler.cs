/*
 * Scene singleton exposing one AutoTurret; the last Awake sets instance.
 */
using UnityEngine;

public class UpgradeHandler : MonoBehaviour
{
    public static UpgradeHandler instance;

    public AutoTurret autoTurret = new AutoTurret();

    private void Awake()
    {
        instance = this;
    }
}
