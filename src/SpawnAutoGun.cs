/*
 * Relays the player weapon controller's show-weapon calls to its own OnShowWeapon listeners, and
 * exposes itself as LocalSpawnAutoGun once awake.
 */
using System;
using UnityEngine;

// The player's auto gun. OnShowWeapon passes on the weapon controller's show-weapon calls.
public class SpawnAutoGun : MonoBehaviour
{
    public static SpawnAutoGun LocalSpawnAutoGun;

    public Action<bool> OnShowWeapon;

    public PlayerWeaponController playerWeaponController;

    private void Awake()
    {
        LocalSpawnAutoGun = this;
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled gun from relaying calls and
    /// adds one handler per enable.
    /// </summary>
    private void OnEnable()
    {
        if (playerWeaponController != null)
            playerWeaponController.OnShowWeapon += ShowWeapon;
    }

    private void OnDisable()
    {
        if (playerWeaponController != null)
            playerWeaponController.OnShowWeapon -= ShowWeapon;
    }

    private void ShowWeapon(bool show)
    {
        OnShowWeapon?.Invoke(show);
    }
}
