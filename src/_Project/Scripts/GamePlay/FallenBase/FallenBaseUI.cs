using UnityEngine;

namespace _Project.Scripts.GamePlay.FallenBase
{
    // Marker UI over a fallen base; RebuildBasePopup counts them. A rebuild (ResourceController.
    // FallenRebuild) brings the base back and removes the marker.
    public class FallenBaseUI : MonoBehaviour
    {
        [SerializeField] private GameObject fallenBase;

        private void OnEnable() => EventsController.OnRebuildAllBaseEvent += Rebuild;
        private void OnDisable() => EventsController.OnRebuildAllBaseEvent -= Rebuild;

        private void Rebuild()
        {
            fallenBase.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
