/*
 * Holds the current camera; if none is set, Awake takes Camera.main.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;

    public Camera CurrentCamera;

    private void Awake()
    {
        Instance = this;

        if (CurrentCamera == null)
            CurrentCamera = Camera.main;
    }
}
