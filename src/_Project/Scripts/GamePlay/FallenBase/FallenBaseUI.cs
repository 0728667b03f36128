using UnityEngine;

namespace _Project.Scripts.GamePlay.FallenBase
{
    /// <summary>
    /// Marker UI over a fallen base; RebuildBasePopup counts them.
    /// </summary>
    public class FallenBaseUI : MonoBehaviour
    {
    }
}
