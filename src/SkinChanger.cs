using UnityEngine;

public class SkinChanger : MonoBehaviour
{
    [SerializeField]public Animator animator;

    [SerializeField] public Transform leftHand;
    [SerializeField] public Transform rightHand;
    /// <summary>
    /// These are private but serialized, so they must be assigned in the Inspector, not from other
    /// classes.
    /// </summary>
    [SerializeField]
    private MirrorTransform jackHammer;
    [SerializeField]
    private MirrorTransform gunPoint;

    private PlayerController playerController;

    private void Awake() {
        playerController = GetComponentInParent<PlayerController>();
    }

    // The player animates with this skin's animator; the gun point rides in its right hand and the
    // jackhammer in its left.
    public void SetThisSkin() {
        playerController.UpdateAnimator(animator);
        gunPoint.transform.SetParent(rightHand, false);
        jackHammer.transform.SetParent(leftHand, false);
    }
}
