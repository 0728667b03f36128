using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Markers that guide the player to a target; when the player gets within reachDistance of a
// marker's target the marker goes and its onReach runs.
public class WayPointMgr : MonoBehaviour
{
    public static WayPointMgr Instance;

    [SerializeField] private Transform player;
    [SerializeField] private float reachDistance = 2f;

    private readonly Dictionary<ReturnHomeMarker, Action> markers = new Dictionary<ReturnHomeMarker, Action>();

    private void Awake()
    {
        Instance = this;
    }

    public void SetPlayerMarker(ReturnHomeMarker marker, Action onReach)
    {
        markers[marker] = onReach;
        marker.SetMarkerTo(true);
    }

    public void TryRemovePlayerMarker(ReturnHomeMarker marker)
    {
        if (markers.Remove(marker))
            marker.SetMarkerTo(false);
    }

    private void Update()
    {
        foreach (var pair in markers.ToList())
        {
            if (Vector3.Distance(player.position, pair.Key.target.position) > reachDistance)
                continue;
            TryRemovePlayerMarker(pair.Key);
            pair.Value?.Invoke();
        }
    }
}
