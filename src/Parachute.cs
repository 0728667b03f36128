using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the parachute drop one time, moving the player model and the main camera down together.
/// </summary>
public class Parachute : MonoBehaviour
{
    [SerializeField] private ParticleSystem webBreak;
    [SerializeField] private GameObject playerModel;
    [SerializeField] private MeshRenderer packModel;

    int i = 0;

    public void DropParachute()
    {
        // The counter makes any call after the first do nothing.
        if (i > 0)
            return;

        i++;
        // Unparented so the web-break effect stays in place and is not moved by the player.
        webBreak.transform.parent = null;
        webBreak.gameObject.SetActive(true);
        webBreak.transform.localScale = new Vector3(1f, 1f, 1f);
        webBreak.GetComponent<AutoDestroyObject>().enabled = true;
        packModel.enabled = false;


        Vector3 camOffset, playerOffset;
        playerOffset = new Vector3(0, 10.3f, 5.61f);
        camOffset = new Vector3(0, 13.5f, 4.61f);

        playerModel.transform
            .DOLocalRotate(new Vector3(270, 229, 183), 0.2f)
            .OnComplete(() =>
            {
                // Moves the model down by playerOffset over 0.5 seconds, then snaps it to local
                // zero with no rotation.
                playerModel.transform.DOLocalMove(playerModel.transform.localPosition - playerOffset,
                    0.5f).SetEase(Ease.InQuad).OnComplete(() => 
                    {
                        playerModel.transform.localPosition = Vector3.zero;
                        playerModel.transform.localRotation = Quaternion.identity;
                    });

                // The camera drops by a slightly different offset, 13.5 up and 4.61 forward, over
                // the same 0.5 seconds.
                Camera.main.transform.DOLocalMove(Camera.main.transform.localPosition - camOffset, 0.5f).SetEase(Ease.InQuad);
            });
    }
}
