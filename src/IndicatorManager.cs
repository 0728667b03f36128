using System;
using UnityEngine;

// The mine's on-screen pointers: the drop pod mark and the way-home marker.
public class IndicatorManager : MonoBehaviour
{
    public Action onPointerUpdate;

    [SerializeField] private GameObject dropPodMark;
    [SerializeField] private ReturnHomeMarker returnHomeMarker;

    public void SetMarkDropPod(bool v)
    {
        dropPodMark.SetActive(v);
    }

    public void ShowReturnHome(bool v)
    {
        returnHomeMarker.SetReturnHomeMarker(v);
    }
}
