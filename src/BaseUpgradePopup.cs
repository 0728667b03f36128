/*
 * Registers this base-upgrade zone as the player's available popup and as GameMgr's
 * CurrentUpgradePopup when the player enters its trigger. On exit, each is cleared only while it
 * still refers to this zone, so an overlapping zone's claim survives.
 */
using UnityEngine;

public class BaseUpgradePopup : MonoBehaviour
{
    [HideInInspector]
    public int baseIndex;   // 指向 Base 列表

    public BaseType baseType;

    private void OnEnable()
    {
        if (GameMgr.Instance) GameMgr.Instance.CurrentUpgradePopup = this;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(BattleLand.Tag.Player)) return;

        Player player = other.GetComponent<Player>();
        player.AvailablePopup = this;
        player.popupType = PopupType.Base;

        // Entering claims the GameMgr slot only when it is empty, whereas enabling overwrites it.
        if (GameMgr.Instance?.CurrentUpgradePopup == null)
            GameMgr.Instance.CurrentUpgradePopup = this;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(BattleLand.Tag.Player))
        {
            Player player = other.GetComponent<Player>();

            if (player.AvailablePopup == this)
            {
                player.popupType = PopupType.None;
                player.AvailablePopup = null;
            }

            if (GameMgr.Instance.CurrentUpgradePopup == this) GameMgr.Instance.CurrentUpgradePopup = null;
        }
    }
}
